/*
 * Gives commands one save and delete path. A subclass turns each DTO into a row with
 * PopulateDbObject or PopulateDbObjects, and the static Store helper then writes it inside a
 * read-write transaction and hands the Id and modification time back to the DTO. DataModelChanged
 * is raised once after each write completes; a failing transaction throws before it is raised.
 * Subclasses can call Store and RaiseDataModelChanged themselves to write several related rows in
 * one transaction.
 */
using MelviTra.Contracts.Core.DataModel;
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
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public abstract class BaseCommand<TDto, TDao> : BaseDataModel, ICommand<TDto> where TDto : class, IDataTransferObject where TDao : class, IDataAccessObject, new()
    {
        #region Instance references and properties

        public event EventHandler DataModelChanged;

        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;
        private readonly Microsoft.Extensions.Logging.ILogger logger;
        private readonly IMvxMainThreadAsyncDispatcher asyncDispatcher;

        #endregion

        #region Constructors

        protected BaseCommand(IDatabaseManager databaseManager, IMapper mapper, Microsoft.Extensions.Logging.ILogger logger, IMvxMainThreadAsyncDispatcher asyncDispatcher)
        {
            this.databaseManager = databaseManager;
            this.mapper = mapper;
            this.logger = logger;
            this.asyncDispatcher = asyncDispatcher;
        }

        #endregion

        #region Abstract methods

        protected abstract TDao PopulateDbObject(TDto dto);
        /// <summary>
        /// Must yield rows in the same number and order as the DTOs, because SaveAllAsync pairs
        /// them by index.
        /// </summary>
        protected abstract IEnumerable<TDao> PopulateDbObjects(IEnumerable<TDto> dto);

        #endregion

        #region Interface methods

        /// <summary>
        /// A DTO with a stored Id updates its row; any other is inserted under a new Id, which the
        /// DTO then carries.
        /// </summary>
        public virtual async Task<TDto> SaveAsync(TDto item, CancellationToken cancellationToken = default(CancellationToken), bool recursive = true)
        {
            var dao = PopulateDbObject(item);
            await databaseManager.GetReadWriteConnection().RunInTransactionAsync(connection => Store(connection, item, dao)).ConfigureAwait(false);

            RaiseDataModelChanged();
            return item;
        }

        public virtual async Task<IEnumerable<TDto>> SaveAllAsync(ICollection<TDto> items, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Both sequences are fixed once as arrays, so daos[i] and dtos[i] pair by position
            // inside the transaction.
            var daos = PopulateDbObjects(items).ToArray();
            var dtos = items.ToArray();

            // All or nothing: one failing row leaves none of them stored.
            await databaseManager.GetReadWriteConnection().RunInTransactionAsync(connection =>
            {
                for (var i = 0; i < dtos.Length; i++)
                {
                    Store(connection, dtos[i], daos[i]);
                }
            }).ConfigureAwait(false);

            RaiseDataModelChanged();
            return dtos;
        }

        public virtual async Task DeleteAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
        {
            // Removes only the row with this key; the event is raised even when no row matched.
            await databaseManager.GetReadWriteConnection().DeleteAsync<TDao>(id).ConfigureAwait(false);

            RaiseDataModelChanged();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Writes one row inside a transaction and gives its Id and modification date back to the
        /// DTO.
        /// </summary>
        protected static void Store<TItem, TRow>(SQLiteConnection connection, TItem dto, TRow dao)
            where TItem : IDataTransferObject where TRow : IDataAccessObject
        {
            // A DTO without an Id gets a fresh Guid here, so the row has its key before it is
            // written.
            dao.Id = dto.Id ?? Guid.NewGuid();
            if (dao is IHasLastModifiedDate stamped)
            {
                // The DTO receives the same UTC value the row stores, not a local time.
                stamped.LastModifiedDate = DateTime.UtcNow;
                if (dto is IHasLastModifiedDate stampedDto)
                {
                    stampedDto.LastModifiedDate = stamped.LastModifiedDate;
                }
            }

            // Update returns the number of rows changed. A result of 0 means the DTO had an Id
            // that no row holds yet, so the row is inserted under that Id; for example, a DTO
            // carrying Id X that was never stored takes the Insert path with X.
            if (!dto.Id.HasValue || connection.Update(dao) == 0)
            {
                connection.Insert(dao);
            }

            dto.Id = dao.Id;
        }

        #endregion

        #region Private methods

        protected void RaiseDataModelChanged()
        {
            var eventArgs = new DataModelChangedEventArgs();

            // The handler is read into a local once, so a subscriber leaving between the null
            // check and the call cannot cause a null reference.
            var handler = DataModelChanged;
            handler?.Invoke(this, eventArgs);
        }

        #endregion
    }
}
