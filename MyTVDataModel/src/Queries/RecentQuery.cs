/*
 * Reads recent entries from DbRecent through the database manager's read connection and maps them
 * to service Recent objects. It offers one lookup by channel, plus a GetAllAsync override that
 * lists every entry newest first by LastModifiedDate.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.Queries
{
    public class RecentQuery : BaseQuery<ServiceModel.Recent, DbRecent>, IRecentQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        public RecentQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
        {
            this.mapper = mapper;
            this.databaseManager = databaseManager;
        }

        /// <summary>
        /// Returns the stored recent entry of the channel, whose EntityUrn is the channel's id, or
        /// null when the channel is not in recents.
        /// </summary>
        public async Task<ServiceModel.Recent> GetWithChannelAsync(Channel channel, CancellationToken token = default(CancellationToken))
        {
            // The channel's Id in string form is the key, so a null channel throws
            // NullReferenceException here.
            var entityUrn = channel.Id.ToString();
            // When several rows share the EntityUrn, only the first one the database returns is
            // mapped.
            return mapper.Map<ServiceModel.Recent>((await databaseManager
                            .GetReadConnection()
                            .QueryAsync<DbRecent>("SELECT * FROM [DbRecent] WHERE [EntityUrn] = ?",entityUrn).ConfigureAwait(false))
                        .FirstOrDefault());
        }

        /// <summary>
        /// The most recent first.
        /// </summary>
        public override async Task<System.Collections.Generic.IEnumerable<ServiceModel.Recent>> GetAllAsync(CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
        {
            // Sorting runs in the database before the rows reach ConvertToContractList. Entries
            // with equal dates have no fixed order.
            return ConvertToContractList(await databaseManager.GetReadConnection().Table<DbRecent>().OrderByDescending(r => r.LastModifiedDate).ToListAsync().ConfigureAwait(false));
        }
    }
}
