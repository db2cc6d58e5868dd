/*
 * Tells whether an EntityUrn is locked by counting matching DbLockedItem rows through the database
 * manager's read connection.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using ServiceModel = MyTV.ServiceModel;

namespace MyTV.DataModel.Queries
{
    public class LockedItemQuery : BaseQuery<ServiceModel.LockedItem, DbLockedItem>, ILockedItemQuery
    {
        private readonly IDatabaseManager databaseManager;

        /// <summary>
        /// Only the database manager is kept here. The mapper goes to the base class alone, as the
        /// count needs no mapping.
        /// </summary>
        public LockedItemQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
        {
            this.databaseManager = databaseManager;
        }

        /// <summary>
        /// True when at least one row carries the EntityUrn; duplicate rows make no difference.
        /// </summary>
        public async Task<bool> IsLockedAsync(string entityUrn, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null EntityUrn is bound as NULL, and = NULL never matches in SQL, so it gives a
            // count of 0 and false.
            return (await databaseManager.GetReadConnection().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM [DbLockedItem] WHERE [EntityUrn] = ?", entityUrn).ConfigureAwait(false)) > 0;
        }
    }
}
