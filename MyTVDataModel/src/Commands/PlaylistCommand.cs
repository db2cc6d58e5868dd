/*
 * Stores playlists and, on a recursive save, the whole tree of sections and channels beneath them
 * through the Store helper, all in one transaction. Children are linked by copying each parent's
 * Id into the child DTO before the child is written, so parents are stored first. The smaller
 * updates look up the stored playlist by M3U URL or by Id, change some columns and write the row
 * back.
 */
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using SQLite;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class PlaylistCommand : AutoMapperCommand<Playlist, DbPlaylist>, IPlaylistCommand
    {
        #region Instance references and properties

        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        #endregion

        public PlaylistCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
            this.databaseManager = databaseManager;
            this.mapper = mapper;
        }

        #region Interface methods

        /// <summary>
        /// A recursive save stores the playlist's sections and their channels in place of the
        /// ones stored before, all in one transaction.
        /// </summary>
        public override async Task<Playlist> SaveAsync(Playlist item, CancellationToken cancellationToken = default(CancellationToken), bool recursive = true)
        {
            // Without recursion or a section list, the plain save is used and the stored sections
            // are not deleted.
            if (!recursive || item.Sections == null)
            {
                return await base.SaveAsync(item, cancellationToken, recursive).ConfigureAwait(false);
            }

            var dao = mapper.Map<DbPlaylist>(item);
            await databaseManager.GetReadWriteConnection().RunInTransactionAsync(connection =>
            {
                Store(connection, item, dao);
                // Old sections and channels are removed after the playlist is stored, so dao.Id is
                // set even for a new playlist. A section or channel that keeps its old Id is then
                // inserted again under it, because Update finds no row.
                DeleteSections(connection, dao.Id);

                foreach (var section in item.Sections)
                {
                    // The parent Id goes into the DTO before mapping, so the mapped row carries
                    // it.
                    section.PlaylistId = dao.Id;
                    Store(connection, section, mapper.Map<DbSection>(section));

                    foreach (var channel in section.Channels ?? new List<Channel>())
                    {
                        // section.Id was set by the Store call above, so new sections give their
                        // channels a real Id.
                        channel.SectionId = section.Id;
                        Store(connection, channel, mapper.Map<DbChannel>(channel));
                    }
                }
            }).ConfigureAwait(false);

            RaiseDataModelChanged();
            return item;
        }

        public async Task UpdatePlaylistAsync(Playlist playlist, CancellationToken token = default(CancellationToken))
        {
            var connection = databaseManager.GetReadWriteConnection();
            // Playlists are matched by M3U URL here, not by Id; an unknown URL falls back to a
            // non-recursive save.
            var dao = await connection.Table<DbPlaylist>().Where(p => p.M3UUrl == playlist.M3UUrl).FirstOrDefaultAsync().ConfigureAwait(false);
            if (dao is null)
            {
                await SaveAsync(playlist, token, false).ConfigureAwait(false);

                return;
            }

            dao = mapper.Map(playlist, dao);
            // The date is set after mapping, so the DTO's value cannot overwrite it.
            dao.LastModifiedDate = DateTime.UtcNow;
            await connection.UpdateAsync(dao).ConfigureAwait(false);
            // The caller's playlist gets the stored row's Id back, as Store does for other saves.
            playlist.Id = dao.Id;
            RaiseDataModelChanged();
        }

        public async Task UpdatePlaylistUpdateFrequencyAsync(Guid playlistId, UpdateFrequency frequency, CancellationToken token = default(CancellationToken))
        {
            var connection = databaseManager.GetReadWriteConnection();
            var dao = await connection.FindAsync<DbPlaylist>(playlistId).ConfigureAwait(false);
            if (dao is null)
            {
                return;
            }

            // Only this column changes; LastModifiedDate keeps its stored value, unlike in
            // UpdatePlaylistAsync.
            dao.UpdateFrequency = frequency;

            await connection.UpdateAsync(dao).ConfigureAwait(false);
            RaiseDataModelChanged();
        }

        /// <summary>
        /// Same rules as UpdatePlaylistUpdateFrequencyAsync: an unknown id is a no-op, and the
        /// state is stored as an int.
        /// </summary>
        public async Task UpdatePlaylistProcessingStateAsync(Guid playlistId, PlaylistProcessingState playlistProcessingState, CancellationToken token = default(CancellationToken))
        {
            var connection = databaseManager.GetReadWriteConnection();
            var dao = await connection.FindAsync<DbPlaylist>(playlistId).ConfigureAwait(false);
            if (dao is null)
            {
                return;
            }

            dao.PlaylistProcessingState = playlistProcessingState;

            await connection.UpdateAsync(dao).ConfigureAwait(false);
            RaiseDataModelChanged();
        }

        /// <summary>
        /// A recursive delete removes the playlist's sections and their channels with it.
        /// </summary>
        public override async Task DeleteAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
        {
            await databaseManager.GetReadWriteConnection().RunInTransactionAsync(connection =>
            {
                // Child rows are removed in the same transaction only when recursive is set;
                // otherwise they stay in the database.
                connection.Delete<DbPlaylist>(id);
                if (recursive)
                {
                    DeleteSections(connection, id);
                }
            }).ConfigureAwait(false);

            RaiseDataModelChanged();
        }

        #endregion

        #region Private methods

        private static void DeleteSections(SQLiteConnection connection, Guid playlistId)
        {
            // Channels go before sections because the subquery finds them through their sections'
            // PlaylistId; in the other order it would match nothing.
            connection.Execute("DELETE FROM [DbChannel] WHERE [SectionId] IN (SELECT [Id] FROM [DbSection] WHERE [PlaylistId] = ?)", playlistId);
            connection.Execute("DELETE FROM [DbSection] WHERE [PlaylistId] = ?", playlistId);
        }

        #endregion
    }
}
