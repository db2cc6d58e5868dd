using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MyTV.Core.Models;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MvvmCross.Plugin.Messenger;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base search view model class.
    /// </summary>
    public abstract partial class BaseSearchViewModel<TChannelDecorator> : BaseChannelsViewModel<TChannelDecorator> where TChannelDecorator : BaseChannelDecorator
    {
        private readonly ChannelType channelType;
        private readonly InnerViewType innerViewType;
        private readonly MvxSubscriptionToken searchItemSubscription;

        /// <summary>
        /// One search at a time, in the order of the changes, so the last text's list is shown.
        /// </summary>
        private readonly SemaphoreSlim searching = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The view model answers the searches of its scope (innerViewType) with the channels of
        /// channelType.
        /// </summary>
        protected BaseSearchViewModel(ChannelType channelType, InnerViewType innerViewType, IChannelQuery channelQuery, IChannelCommand channelCommand, IMvxMessenger messenger)
            : base(channelType, channelQuery, channelCommand)
        {
            this.channelType = channelType;
            this.innerViewType = innerViewType;
            searchItemSubscription = messenger.Subscribe<SearchItem>(async searchItem => await DoSearchItemSelectedCommand(searchItem));
        }

        /// <summary>
        /// The list stays empty until a search of its scope comes.
        /// </summary>
        public override Task Initialize() => Task.CompletedTask;

        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
                searchItemSubscription.Dispose();

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Perform search item selected.
        /// </summary>
        /// <param name="searchItem">Search item.</param>
        private async Task DoSearchItemSelectedCommand(SearchItem searchItem)
        {
            // A search of another scope does nothing here.
            if (searchItem.InnerViewType != innerViewType)
                return;

            await searching.WaitAsync();
            try
            {
                IsLoading = true;
                Channel[] channels = Array.Empty<Channel>();
                // An empty query clears the results; the search covers the chosen playlists, or all
                // of them when none is chosen.
                if (!string.IsNullOrWhiteSpace(searchItem.Query))
                {
                    var playlistIds = searchItem.Playlists?.Select(p => p.Id).ToList();
                    if (playlistIds?.Count == 0) playlistIds = null;
                    channels = channelType == ChannelType.Live ? await ChannelQuery.SearchLivesAsync(searchItem.Query, playlistIds: playlistIds)
                        : channelType == ChannelType.Vod ? await ChannelQuery.SearchVodsAsync(searchItem.Query, playlistIds: playlistIds)
                        : await ChannelQuery.SearchTvSeriesAsync(searchItem.Query, playlistIds: playlistIds);
                }

                ChannelDecorators.Clear();
                ChannelDecorators.AddRange(channels.Select(CreateChannelDecorator));
                IsLoading = false;
            }
            finally
            {
                searching.Release();
            }
        }
    }
}
