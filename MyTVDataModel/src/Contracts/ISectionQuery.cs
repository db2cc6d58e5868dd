/*
 * Extends the IQuery<Section> contract with asynchronous Section queries: counting a section's
 * channels of one ChannelType, text search over live, VOD and TV-series sections optionally
 * limited to a playlist, and lookup by channel, by channel type, or by playlist URL plus section
 * name. Every method accepts an optional cancellation token.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.DataModel.Contracts
{
    public interface ISectionQuery: IQuery<Section>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> NumberOfChannelsAsync(Guid sectionId, ChannelType channelType,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// The cancellation token comes before the optional recursive flag, so a caller that sets
        /// recursive without a token must name it; playlistId has no default and must be passed,
        /// even as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Section[]> SearchLivesAsync(string query, Guid? playlistId, 
            CancellationToken cancellationToken = default, bool recursive = false);
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Section[]> SearchVodsAsync(string query, Guid? playlistId, 
            CancellationToken cancellationToken = default, bool recursive = false);
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Section[]> SearchTvSeriesAsync(string query, Guid? playlistId, 
            CancellationToken cancellationToken = default, bool recursive = false);
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Section> GetByChannelAsync(Guid channelId, CancellationToken cancellationToken = default);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Section[]> GetAllAsync(ChannelType channelType, 
            CancellationToken cancellationToken = default,
            bool recursive = false, Guid? playlistId = default);
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Section> GetSectionWithPlaylistUrlAndNameAsync(string playlistUrl, string sectionName,
            CancellationToken cancellationToken = default);
    }
}
