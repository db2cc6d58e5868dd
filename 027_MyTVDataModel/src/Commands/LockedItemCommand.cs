using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.DataModel.Specifications;
using MyTV.ServiceModel;
using System;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class LockedItemCommand : AutoMapperCommand<LockedItem, DbLockedItem>, ILockedItemCommand
    {
        #region Instance references and properties

        private readonly IDatabaseManager databaseManager;

        #endregion

        #region Interface methods

        /// <summary>
        /// Removes every locked item whose entity URN matches, not just the first one, because the
        /// query is not limited to one result.
        /// </summary>
        public async Task DeleteLockedItemsWithUrn(string entityUrn)
        {
            var specification = new LockedItemEntityUrnSpecification(entityUrn);
            var daos = await databaseManager.ForSpecification(specification).ExecuteAsync();
            await databaseManager.RemoveRecords(daos);
        }

        #endregion
    }
}
