using MelviTra.Contracts.Core.DataModel;
using MelviTra.ServiceModel.Extensions;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.DataModel.Specifications;
using MyTV.ServiceModel;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class ProgrammeCommand : AutoMapperCommand<Programme, DbProgramme>, IProgrammeCommand
    {
        #region Instance references and properties

        private readonly IDatabaseManager databaseManager;
        private readonly IDatabaseManagerConfig databaseManagerConfig;

        #endregion

        #region Interface methods

        public Task DeleteOldProgrammes(DateTime date)
        {
            // The "s" format gives "yyyy-MM-ddTHH:mm:ss", and splitting on 'T' keeps only
            // "yyyy-MM-dd". The time of day and the DateTimeKind are dropped.
            var dateValue = date.ToString("s", CultureInfo.InvariantCulture).Split('T')[0];
            var specification = new OldProgrammeSpecification(dateValue);
            return databaseManager.RemoveRecords(specification);
        }

        #endregion
    }
}
