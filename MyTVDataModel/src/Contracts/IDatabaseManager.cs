namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using SQLite;

    /// <summary>
    /// Manager of a Sqlite database.
    /// </summary>
    public interface IDatabaseManager
    {
        /// <summary>
        /// Gets a connexion for reading.
        /// </summary>
        /// <returns>Connexion.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        SQLiteAsyncConnection GetReadConnection();

        /// <summary>
        /// Gets a connexion for reading and writing. Return null if the database is locked by another process.
        /// </summary>
        /// <returns>Connexion.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        SQLiteAsyncConnection GetReadWriteConnection();

        /// <summary>
        /// Synchronises the caller thread against others threads, and run the delegate action.
        /// </summary>
        /// <param name="action">Action to run.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task ExecuteAsync(Func<Task> action);

        /// <summary>
        /// Synchronises the caller thread against others threads, and run the delegate action.
        /// </summary>
        /// <param name="action">Action to run.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<T> ExecuteAsync<T>(Func<Task<T>> action);

        /// <summary>
        /// Closes this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task CloseAsync();
    }
}
