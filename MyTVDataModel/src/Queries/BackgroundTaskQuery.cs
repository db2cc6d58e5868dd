/*
 * Reads background task records through the read connection and maps each match to the
 * service-model contract with the base class's mapper. Each lookup filters, sorts by
 * LastModifiedDate from newest to oldest and takes the first row. A type or urn with several
 * records therefore yields the latest modified one, and no match yields null.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.DataModel.Queries
{
    /// <summary>
    /// Reads stored background tasks. When several match, the latest modified comes back.
    /// </summary>
    public class BackgroundTaskQuery : BaseQuery<BackgroundTask, DbBackgroundTask>, IBackgroundTaskQuery
    {
        /// <summary>
        /// Kept as its own field because the base class's copy is private, and the lookups here
        /// need it to build their own filtered table queries.
        /// </summary>
        private readonly IDatabaseManager databaseManager;

        public BackgroundTaskQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
        {
            this.databaseManager = databaseManager;
        }

        public async Task<BackgroundTask> GetByBackgroundTaskTypeAsync(BackgroundTaskType backgroundTaskType, CancellationToken token = default(CancellationToken))
        {
            var dbEntity = await this.databaseManager.GetReadConnection().Table<DbBackgroundTask>()
                .Where(e => e.BackgroundTaskType == backgroundTaskType)
                .OrderByDescending(e => e.LastModifiedDate)
                .FirstOrDefaultAsync().ConfigureAwait(false);
            // A missing row gives null rather than being passed to the mapper.
            return dbEntity == null ? null : this.ConvertToContract(dbEntity);
        }

        public async Task<BackgroundTask> GetByEntityUrn(string entityUrn, BackgroundTaskType backgroundTaskType, CancellationToken token = default(CancellationToken))
        {
            var dbEntity = await this.databaseManager.GetReadConnection().Table<DbBackgroundTask>()
                .Where(e => e.EntityUrn == entityUrn && e.BackgroundTaskType == backgroundTaskType)
                .OrderByDescending(e => e.LastModifiedDate)
                .FirstOrDefaultAsync().ConfigureAwait(false);
            // Both the urn and the type must match; a record with the right urn but another type
            // is not returned.
            return dbEntity == null ? null : this.ConvertToContract(dbEntity);
        }
    }
}
