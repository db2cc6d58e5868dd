/*
 * Stores LockedItem objects as DbLockedItem rows through the inherited command behaviour, and adds
 * a bulk delete by entity URN that runs one SQL statement on the read-write connection and then
 * raises DataModelChanged.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class LockedItemCommand : AutoMapperCommand<LockedItem, DbLockedItem>, ILockedItemCommand
    {
        #region Instance references and properties

        private readonly IDatabaseManager databaseManager;

        #endregion

        public LockedItemCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
            this.databaseManager = databaseManager;
        }

        #region Interface methods

        /// <summary>
        /// Removes every locked item whose entity URN matches, not just the first one, because the
        /// query is not limited to one result.
        /// </summary>
        public async Task DeleteByEntityUrnAsync(string entityUrn, CancellationToken token = default(CancellationToken))
        {
            // The URN is bound to the ? placeholder, not spliced into the SQL; a null URN matches
            // no rows, since = NULL is never true in SQL.
            await databaseManager.GetReadWriteConnection().ExecuteAsync("DELETE FROM [DbLockedItem] WHERE [EntityUrn] = ?", entityUrn);
            // Raised even when no row matched.
            RaiseDataModelChanged();
        }

        #endregion
    }
}
