using MelviTra.Contracts.Core.DataModel;
using MelviTra.ServiceModel.Contracts.Pagination;
using AutoMapper;
using MoreLinq.Extensions;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.EventArgs;
using SQLite;
using System;
using System.Collections.Generic;

namespace MyTV.DataModel.Commands
{
    /// <summary>
    /// Base for commands that write TDto objects as TDao records. TDao needs a parameterless
    /// constructor, and subclasses decide how DTOs become records through the two abstract methods.
    /// </summary>
    public abstract class BaseCommand<TDto, TDao> : BaseDataModel, ICommand<TDto> where TDto : class, IDataTransferObject where TDao : class, IDataAccessObject, new()
    {
        #region Instance references and properties

        public event EventHandler DataModelChanged;

        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;
        private readonly Microsoft.Extensions.Logging.ILogger logger;
        private readonly IMvxMainThreadAsyncDispatcher asyncDispatcher;

        #endregion

        #region Abstract methods

        protected abstract TDao PopulateDbObject(TDto dto);
        protected abstract IEnumerable<TDao> PopulateDbObjects(IEnumerable<TDto> dto);

        #endregion

        #region Private methods

        private void RaiseDataModelChanged()
        {
            var eventArgs = new DataModelChangedEventArgs();

            // Copy the delegate to a local first, so a handler removed between the null check and
            // the call can't cause a null invoke.
            var handler = DataModelChanged;
            handler?.Invoke(this, eventArgs);
        }

        #endregion
    }
}
