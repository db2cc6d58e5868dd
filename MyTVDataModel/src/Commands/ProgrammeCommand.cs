/*
 * Stores Programme objects as DbProgramme rows through the inherited command behaviour, adding a
 * purge of programmes by end date and a batched SaveAllAsync whose batch size comes from the
 * injected database config on each call.
 */
using MelviTra.Contracts.Core.DataModel;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class ProgrammeCommand : AutoMapperCommand<Programme, DbProgramme>, IProgrammeCommand
    {
        #region Instance references and properties

        private readonly IDatabaseManager databaseManager;
        private readonly IDatabaseManagerConfig databaseManagerConfig;

        #endregion

        public ProgrammeCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher, IDatabaseManagerConfig databaseManagerConfig) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
            this.databaseManager = databaseManager;
            this.databaseManagerConfig = databaseManagerConfig;
        }

        #region Interface methods

        /// <summary>
        /// Rows with a NULL EndDate are kept, since NULL &lt; ? is never true in SQL.
        /// </summary>
        public async Task DeleteProgrammesAsync(DateTime endDate, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
        {
            // Programmes that ended before endDate go, whatever their day.
            await databaseManager.GetReadWriteConnection().ExecuteAsync("DELETE FROM [DbProgramme] WHERE [EndDate] < ?", endDate).ConfigureAwait(false);
            RaiseDataModelChanged();
        }

        /// <summary>
        /// A guide holds thousands of programmes, so they are written BatchSize at a time.
        /// </summary>
        public override async Task<System.Collections.Generic.IEnumerable<Programme>> SaveAllAsync(System.Collections.Generic.ICollection<Programme> items, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Enumerable.Chunk splits items into arrays of at most BatchSize, e.g. 2,500 items
            // with a BatchSize of 1,000 give 1,000, 1,000 and 500; a BatchSize below 1 throws, and
            // an empty collection makes no base call.
            foreach (var batch in items.Chunk(databaseManagerConfig.BatchSize))
            {
                // Each chunk is a separate call, so an exception stops the loop after earlier
                // chunks' saves have completed.
                await base.SaveAllAsync(batch, cancellationToken).ConfigureAwait(false);
            }

            // The chunks hold the same object references, so any Id a save gives them shows in
            // items.
            return items;
        }

        #endregion
    }
}
