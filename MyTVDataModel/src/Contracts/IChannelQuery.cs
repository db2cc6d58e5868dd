namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;
    using MyTV.ServiceModel.Enums;

    public interface IChannelQuery : IQuery<Channel>
    {
        /// <summary>
        /// Gets all live channels.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetLivesAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets all live channels with valid IndexableName.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetLivesWithValidIndexableNameAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets all channels in a section.
        /// </summary>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetAllInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the lives in a section.
        /// </summary>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetLivesInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the vods in a section.
        /// </summary>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetVodsInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the tv series in a section.
        /// </summary>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetTvSeriesInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the details of a channel based on its url.
        /// </summary>
        /// <param name="url">Url to identify the channel.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="playlistId">The playlist identifier.</param>
        /// <returns>A single channel.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel> GetByUrlAsync(string url, CancellationToken cancellationToken = default(CancellationToken), Guid? playlistId = null);

        /// <summary>
        /// Gets favourites channels in a section.
        /// </summary>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetFavouritesInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets favourite channels in a section.
        /// </summary>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="channelType">Type of the channel.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetFavouritesInSectionAsync(Guid sectionId, ChannelType channelType, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the favourite channels in a playlist.
        /// </summary>
        /// <param name="playlistId">The playlist identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetFavouritesInPlaylistAsync(Guid playlistId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets favourite channels in a playlist.
        /// </summary>
        /// <param name="playlistId">The playlist identifier.</param>
        /// <param name="channelType">Type of the channel.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetFavouritesInPlaylistAsync(Guid playlistId, ChannelType channelType, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets favourite channels.
        /// </summary>
        /// <param name="channelType">Type of the channel.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetFavouritesAsync(ChannelType? channelType, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the number of favourites channels in the playlist.
        /// </summary>
        /// <param name="playlistId">The playlist identifier.</param>
        /// <param name="channelType">Type of the channel.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The number favourites channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> NumberOfFavouriteChannelsAsync(Guid playlistId, ChannelType channelType, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Searches for all channels containing a search phrase in their name.
        /// </summary>
        /// <param name="name">Phrase to search.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="playlistIds">The playlist ids.</param>
        /// <returns>
        /// List of channels.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> SearchAsync(string name, CancellationToken cancellationToken = default(CancellationToken), Guid? sectionId = null,
            List<Guid?> playlistIds = null);

        /// <summary>
        /// Searches for all live channels containing a search phrase in their name.
        /// </summary>
        /// <param name="name">Phrase to search.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="playlistIds">The playlist ids.</param>
        /// <returns>
        /// List of live channels.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> SearchLivesAsync(string name, CancellationToken cancellationToken = default(CancellationToken),
            Guid? sectionId = null, List<Guid?> playlistIds = null);

        /// <summary>
        /// Searches for all vod channels containing a search phrase in their name.
        /// </summary>
        /// <param name="name">Phrase to search.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="playlistIds">The playlist ids.</param>
        /// <returns>
        /// List of vod channels.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> SearchVodsAsync(string name, CancellationToken cancellationToken = default(CancellationToken),
            Guid? sectionId = null, List<Guid?> playlistIds = null);

        /// <summary>
        /// Searches for all tv series channels containing a search phrase in their name.
        /// </summary>
        /// <param name="name">Phrase to search.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="playlistIds">The playlist ids.</param>
        /// <returns>
        /// List of tv series channels.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> SearchTvSeriesAsync(string name, CancellationToken cancellationToken = default(CancellationToken),
            Guid? sectionId = null, List<Guid?> playlistIds = null);

        /// <summary>
        /// Gets the first channel of a playlist.
        /// </summary>
        /// <param name="playlistId">The playlist identfier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A channel.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel> GetFirstChannelAsync(Guid playlistId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the TvSeries in a section using their serie title.
        /// </summary>
        /// <param name="serieTitle">Serie sourced Title.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A collection of channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Channel[]> GetTvSeriesByTitleAsync(string serieTitle, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Tells whether the given playlist holds a channel with this URL. It lacks the Async
        /// suffix of its neighbours but is awaited like them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<bool> IsChannelInPlaylist(Guid playlistId, string channelUrl, CancellationToken token = default(CancellationToken));
    }
}
