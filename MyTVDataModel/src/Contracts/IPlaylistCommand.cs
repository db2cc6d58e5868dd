namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;
    using MyTV.ServiceModel.Enums;

    /// <summary>
    /// UpdatePlaylistAsync also creates any sections and channels missing under the playlist. The
    /// two state setters take only a playlist id, so no loaded playlist is needed to change them.
    /// </summary>
    public interface IPlaylistCommand : ICommand<Playlist>
    {
        /// <summary>
        /// Updates the playlist. Recursively creates the sections and channels if they do not exist.
        /// </summary>
        /// <param name="playlist">The playlist.</param>
        /// <param name="token">The token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task UpdatePlaylistAsync(Playlist playlist, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Updates the playlist processing state.
        /// </summary>
        /// <param name="playlistId">The playlist identifier.</param>
        /// <param name="playlistProcessingState">State of the playlist processing.</param>
        /// <param name="token">The token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task UpdatePlaylistProcessingStateAsync(Guid playlistId, PlaylistProcessingState playlistProcessingState,
            CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Sets how often the playlist is refreshed, addressed by id alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task UpdatePlaylistUpdateFrequencyAsync(Guid playlistId, UpdateFrequency updateFrequency,
            CancellationToken token = default(CancellationToken));
    }
}
