using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Core.Utils;
using AutoMapper;
using MoreLinq;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using ServiceModel=MyTV.ServiceModel; 

namespace MyTV.DataModel.Queries
{
    public class PlaylistQuery : BaseQuery<ServiceModel.Playlist,DbPlaylist>, IPlaylistQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        public async Task<ServiceModel.Playlist> GetByIdAsync(string ticketId)
        {
            return mapper.Map<ServiceModel.Playlist>((await databaseManager.Query<DbPlaylist>("SELECT * FROM [DbPlaylist] WHERE [TicketId] = ?", ticketId).ConfigureAwait(false)).FirstOrDefault().ThrowIfNull());
        }

        /// <summary>
        /// The token is checked once, before the query starts. A cancel after that point does not
        /// stop the query.
        /// </summary>
        public async Task<ServiceModel.Playlist> GetByIdAsync(string ticketId,bool recursive,CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var playlist = ((await databaseManager.Query<DbPlaylist>("SELECT * FROM [DbPlaylist] WHERE [TicketId] = ?", ticketId).ConfigureAwait(false)).FirstOrDefault().ThrowIfNull());
            return mapper.Map<ServiceModel.Playlist>((playlist));
        }

        /// <summary>
        /// Returns one playlist per ChannelId, but which of several rows is kept is not fixed.
        /// Mapping is deferred until the caller enumerates the result.
        /// </summary>
        public async Task<IEnumerable<ServiceModel.Playlist>> GetByChannelIdAsync()
        {
            return (await databaseManager.Query<DbPlaylist>("SELECT * FROM [DbPlaylist]").ConfigureAwait(false)).AsParallel().DistinctBy(r=>r.ChannelId).Select(mapper.Map<ServiceModel.Playlist>);
        }

        public async Task<ServiceModel.Playlist> GetByChannelIdAsync(Guid channelId)
        {
            var item = (await databaseManager.Query<DbPlaylist>("SELECT * FROM [DbPlaylist] WHERE [ChannelId] = ?",channelId).ConfigureAwait(false)).AsParallel().FirstOrDefault();
            // No matching row yields null instead of an exception.
            return item is DbPlaylist playlist ? mapper.Map<ServiceModel.Playlist>(playlist) : default;
        }

        public async Task<ServiceModel.Playlist[]> GetManyByPlaylistsAsync(Guid[] playlistIds)
        {
            // One placeholder per id keeps the values bound as parameters, so three ids give "?,
            // ?, ?". The ids are passed in the same order, so the two lists must stay aligned.
            var idsStringValue = string.Join(", ", playlistIds.Select(r => "?"));
            return (await databaseManager.Query<DbPlaylist>($"SELECT * FROM [DbPlaylist] WHERE [PlaylistId] in ({idsStringValue})", playlistIds.Cast<object>().ToArray()).ConfigureAwait(false)).AsParallel().Select(mapper.Map<ServiceModel.Playlist>).ToArray();
        }

    }
}
