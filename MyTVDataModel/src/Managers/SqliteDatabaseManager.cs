using MelviTra.Contracts.Core.DataModel;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Extensions;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Managers
{
    public partial class SqliteDatabaseManager : IDatabaseManager
    {
        /// <summary>
        /// Limits concurrent database operations to config.MaxConnectionNo.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim;
        private readonly TimeSpan waitTimeSpan;
        private readonly ILogger<SqliteDatabaseManager> logger;
        private readonly SQLiteAsyncConnection readWriteConnection;
        /// <summary>
        /// Completes once every table exists; the connections are handed out only after it.
        /// </summary>
        private readonly Task tablesCreation;
        public SqliteDatabaseManager(IDatabaseManagerConfig config, ILogger<SqliteDatabaseManager> logger)
        {
            semaphoreSlim = new SemaphoreSlim(config.MaxConnectionNo);
            this.logger = logger;

            // Every concrete IDataAccessObject class in this assembly gets its own table.
            var databaseTypes = Assembly.GetAssembly(typeof(SqliteDatabaseManager))!.GetTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(IDataAccessObject).IsAssignableFrom(t));

            waitTimeSpan = TimeSpan.FromSeconds(1);

            // One connection serves both reads and writes. Create makes the database file if it is
            // missing.
            // Dates stored as text keep every digit of their ticks, so rows written within one
            // millisecond, such as two recents, still sort in the order they were written.
            readWriteConnection = new SQLiteAsyncConnection(new SQLiteConnectionString(config.DatabaseFilePath,
                                                        SQLiteOpenFlags.ReadWrite |
                                                        SQLiteOpenFlags.Create |
                                                        SQLiteOpenFlags.SharedCache,
                                                        config.StoreDatesAsTicks,
                                                        dateTimeStringFormat: "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffffff"));

            // Table creation runs in the background, so the constructor returns before the tables
            // exist; the first call for a connection waits for it.
            tablesCreation = Task.Run(async () =>
            {
                await readWriteConnection.CreateTablesAsync(CreateFlags.None, databaseTypes.ToArray()).ConfigureAwait(false);
            });
        }
        /// <summary>
        /// Wraps a database call in the semaphore. The wait gives up after waitTimeSpan, which is
        /// one second.
        /// </summary>
        private async Task RunWithSemaphore(Func<Task> action)
        {
            var entered = false;
            try
            {
                entered = await semaphoreSlim.WaitAsync(waitTimeSpan).ConfigureAwait(false);
                await action().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Database operation failed");
                throw;
            }
            finally
            {
                // Release only after a successful wait so the semaphore count never rises above
                // MaxConnectionNo.
                if (entered)
                {
                    semaphoreSlim.Release();
                }
            }
        }
        /// <summary>
        /// Same as the overload above, but returns the action's result.
        /// </summary>
        private async Task<T> RunWithSemaphore<T>(Func<Task<T>> action)
        {
            T result = default;
            var entered = false;

            try
            {
                entered = await semaphoreSlim.WaitAsync(waitTimeSpan).ConfigureAwait(false);
                result = await action().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Database operation failed");
                throw;
            }
            finally
            {
                if (entered)
                {
                    semaphoreSlim.Release();
                }
            }

            return result;
        }

        public SQLiteAsyncConnection GetReadConnection()
        {
            return GetReadWriteConnection();
        }

        public SQLiteAsyncConnection GetReadWriteConnection()
        {
            tablesCreation.GetAwaiter().GetResult();
            return readWriteConnection;
        }

        public Task ExecuteAsync(Func<Task> action)
        {
            return RunWithSemaphore(action);
        }

        public Task<T> ExecuteAsync<T>(Func<Task<T>> action)
        {
            return RunWithSemaphore(action);
        }

        public Task CloseAsync()
        {
            return readWriteConnection.CloseAsync();
        }

        public async Task OptimizeAsync()
        {
            await this.ExecuteSqlAsync<long>("VACUUM;").ConfigureAwait(false);
            await this.ExecuteSqlAsync<long>("PRAGMA optimize;").ConfigureAwait(false);
        }

        /// <summary>
        /// No-op that completes immediately.
        /// </summary>
        public Task CleanUpAsync()
        {
            return Task.CompletedTask;
        }
    }
}
