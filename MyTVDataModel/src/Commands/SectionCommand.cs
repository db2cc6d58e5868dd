/*
 * Stores sections and their channels on the database manager's read-write connection. A recursive
 * save, the default, goes through CreateSections, which maps each section and each of its channels
 * and writes them in one transaction. Each channel is stamped with its section's Id along the way.
 * A non-recursive save falls back to the base class. Deleting removes the section row and, only
 * when asked, its channels.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class SectionCommand : AutoMapperCommand<Section, DbSection>, ISectionCommand
    {
        #region Instance references and properties

        /// <summary>
        /// Kept here because CreateSections and DeleteAsync use the connection and mapper directly
        /// rather than going through the base save.
        /// </summary>
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        #endregion

        public SectionCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
            this.databaseManager = databaseManager;
            this.mapper = mapper;
        }

        #region Interface methods

        /// <summary>
        /// A recursive save stores the section's channels with it.
        /// </summary>
        public override async Task<Section> SaveAsync(Section item, CancellationToken cancellationToken = default(CancellationToken), bool recursive = true)
        {
            if (!recursive)
            {
                return await base.SaveAsync(item, cancellationToken, recursive).ConfigureAwait(false);
            }

            // A one-element batch, so the section and its channels share one transaction and one
            // change event.
            await CreateSections(new[] { item }, cancellationToken).ConfigureAwait(false);
            return item;
        }

        /// <summary>
        /// The sections keep the PlaylistId they carry; each channel gets its section's Id. All
        /// are stored in one transaction.
        /// </summary>
        public async Task<IEnumerable<Section>> CreateSections(IEnumerable<Section> sections, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Enumerated once; the same section objects are returned afterwards.
            var items = sections.ToArray();
            await databaseManager.GetReadWriteConnection().RunInTransactionAsync(connection =>
            {
                foreach (var section in items)
                {
                    // The section is stored before its channels, so the Id they copy below is what
                    // the section holds after Store.
                    Store(connection, section, mapper.Map<DbSection>(section));

                    // A null channel list counts as no channels.
                    foreach (var channel in section.Channels ?? new List<Channel>())
                    {
                        channel.SectionId = section.Id;
                        Store(connection, channel, mapper.Map<DbChannel>(channel));
                    }
                }
            }).ConfigureAwait(false);

            // Raised once, after the whole transaction, not once for each row.
            RaiseDataModelChanged();
            return items;
        }

        /// <summary>
        /// A recursive delete removes the section's channels with it.
        /// </summary>
        public override async Task DeleteAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
        {
            // With the default non-recursive delete, the section's channels stay in the table.
            await databaseManager.GetReadWriteConnection().RunInTransactionAsync(connection =>
            {
                connection.Delete<DbSection>(id);
                if (recursive)
                {
                    connection.Execute("DELETE FROM [DbChannel] WHERE [SectionId] = ?", id);
                }
            }).ConfigureAwait(false);

            RaiseDataModelChanged();
        }

        #endregion
    }
}
