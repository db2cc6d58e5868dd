/*
 * Supplies the video-on-demand channel counts a base section decorator needs: a regular section
 * counts its Vod channels through the section query, and any custom section counts the playlist's
 * favourite Vod channels.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.Decorators
{
	public class VodSectionDecorator : BaseSectionDecorator
	{
        /// <summary>
        /// Used only for the favourite count of custom sections.
        /// </summary>
        private readonly IChannelQuery channelQuery;

        /// <summary>
        /// The playlist and section queries and the logger factory go to the base class; only the
        /// channel query is kept here.
        /// </summary>
        public VodSectionDecorator(IPlaylistQuery playlistQuery, ISectionQuery sectionQuery, IChannelQuery channelQuery, ILoggerFactory loggerFactory)
            : base(playlistQuery, sectionQuery, loggerFactory)
        {
            this.channelQuery = channelQuery;
        }

        protected override Task<int> GetNumberOfChannelsInSectionAsync(Guid sectionId, CancellationToken token) =>
            SectionQuery.NumberOfChannelsAsync(sectionId, ChannelType.Vod, token);

        /// <summary>
        /// The only custom section is the favourites one.
        /// </summary>
        protected override Task<int> GetNumberOfChannelsInCustomSectionAsync(CustomSectionType customSectionType, Guid playlistId, CancellationToken token) =>
            channelQuery.NumberOfFavouriteChannelsAsync(playlistId, ChannelType.Vod, token);
    }
}
