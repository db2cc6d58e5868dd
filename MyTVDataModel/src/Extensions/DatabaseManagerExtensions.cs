using System.Threading.Tasks;
using MyTV.DataModel.Contracts;

namespace MyTV.DataModel.Extensions
{
    internal static class DatabaseManagerExtensions
    {
        /// <summary>
        /// Runs a statement on the read-write connection, in turn with the other calls, and
        /// returns its first value.
        /// </summary>
        public static Task<T> ExecuteSqlAsync<T>(this IDatabaseManager databaseManager, string sql, params object[] args)
        {
            return databaseManager.ExecuteAsync(() => databaseManager.GetReadWriteConnection().ExecuteScalarAsync<T>(sql, args));
        }
    }
}
