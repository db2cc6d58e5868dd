namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Reads playlists. GetByTicketIdAsync finds a playlist by its ticket id string and loads its
    /// children only when recursive is set; it defaults to shallow like the base reads.
    /// GetByChannelAsync returns one playlist for a channel id, going from a channel up to its
    /// owner. GetAllPendingAsync returns an array, which may be empty.
    /// </summary>
    public interface IPlaylistQuery : IQuery<Playlist>
    {
        /// <summary>
        /// Gets the number of channels in a playlist.
        /// </summary>
        /// <param name="playlistId">The playlist identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> NumberOfChannelsAsync(Guid playlistId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the number of playlists.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> NumberOfPlaylistsAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the playlist with its ticket identifier.
        /// </summary>
        /// <param name="ticketId">The ticket identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Playlist> GetByTicketIdAsync(string ticketId, CancellationToken cancellationToken = default(CancellationToken),
            bool recursive = false);

        /// <summary>
        /// Gets the pending playlists.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Playlist[]> GetAllPendingAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets playlist containing the specified channel identifier.
        /// </summary>
        /// <param name="channelId">The channel identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Playlist> GetByChannelAsync(Guid channelId, CancellationToken cancellationToken = default(CancellationToken));
    }
}
