using System;
using System.Threading.Tasks;
using MelviTra.Core.Utils;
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
        /// True when at least one row carries the EntityUrn; duplicate rows make no difference.
        /// </summary>
        public async Task<bool> IsLocked(string entityUrn)
        {
            return (await databaseManager.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM [DbLockedItem] WHERE [EntityUrn] = ?", entityUrn).ConfigureAwait(false)) > 0;
        }
    }
}
