/*
 * Looks up one stored setting by its SettingType through the database manager's read connection.
 * When a DbSetting row is found, it is converted to a Setting contract with the base query's
 * conversion.
 */
using MelviTra.Contracts.Core.DataModel;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.DataModel.Managers;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;
using System;
using System.Collections.Concurrent;
using System.Reflection.Emit;
using System.Threading.Tasks;

namespace MyTV.DataModel.Queries
{
    public class SettingQuery : BaseQuery<Setting, DbSetting>, ISettingQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;
        public SettingQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
        {
            this.mapper = mapper;
            this.databaseManager = databaseManager;
        }

        /// <summary>
        /// Returns null when no row exists for this setting type.
        /// </summary>
        public async Task<Setting> GetBySettingTypeAsync(SettingType settingType, System.Threading.CancellationToken token = default)
        {
            // At most one row per setting type is expected here.
            var dbEntity = await this.databaseManager.GetReadConnection().FindAsync<DbSetting>(e => e.SettingType == settingType).ConfigureAwait(false);
            // The null check keeps a missing row away from ConvertToContract, so callers get null
            // instead.
            return dbEntity == null ? null : this.ConvertToContract(dbEntity);
        }
    }
}
