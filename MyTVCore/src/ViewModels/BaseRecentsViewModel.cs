using MyTV.Core.Decorators;
using MyTV.Core.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base recents view model class.
    /// </summary>
    public abstract partial class BaseRecentsViewModel<TDecorator> : MvvmCross.ViewModels.MvxNavigationViewModel where TDecorator : BaseChannelDecorator
    {
        private readonly ChannelType channelType;

        /// <summary>
        /// One load at a time, in the order of the changes, so the last change's list is shown.
        /// </summary>
        private readonly SemaphoreSlim loading = new SemaphoreSlim(1, 1);
        protected readonly IRecentQuery RecentQuery;
        protected readonly IRecentCommand RecentCommand;
        protected readonly IChannelQuery ChannelQuery;
        private bool isLoading;

        /// <summary>
        /// The list shows the recents of channelType; decorators are built through the container.
        /// </summary>
        protected BaseRecentsViewModel(ChannelType channelType, IRecentQuery recentQuery, IRecentCommand recentCommand, IChannelQuery channelQuery)
        {
            this.channelType = channelType;
            RecentQuery = recentQuery;
            RecentCommand = recentCommand;
            ChannelQuery = channelQuery;
            RefreshCommand = new MvxAsyncCommand(LoadRecentsAsync);
        }

        /// <summary>
        /// The channels watched, the latest first.
        /// </summary>
        public MvxObservableCollection<TDecorator> ChannelDecorators { get; private set; }

        public bool IsLoading
        {
            get => isLoading;
            private set => SetProperty(ref isLoading, value);
        }

        /// <summary>
        /// Reads the recents again.
        /// </summary>
        public IMvxAsyncCommand RefreshCommand { get; }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            // The decorators are built only once. A later Prepare on the same instance keeps the
            // existing collection, and each decorator holds its source channel.
            if (ChannelDecorators is null)
            {
                ChannelDecorators = new MvxObservableCollection<TDecorator>();
            }
        }

        public override Task Initialize() => LoadRecentsAsync();

        /// <summary>
        /// Performs view appearing.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Observing starts every time the view appears. The handler closes the screen if the
            // recents list becomes empty.
            RecentCommand.DataModelChanged -= OnDataModelChanged;
            RecentCommand.DataModelChanged += OnDataModelChanged;
        }

        /// <summary>
        /// Performs view destroy.
        /// </summary>
        /// <param name="viewFinishing">If set to <c>true</c> view finishing.</param>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                RecentCommand.DataModelChanged -= OnDataModelChanged;

                // Each decorator is disposed before the collection is dropped. The check lets a
                // destroy without a built list go through.
                ChannelDecorators?.ToList().ForEach(t => t.Dispose());
                ChannelDecorators = null;
            }

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Raises the data model changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private async void OnDataModelChanged(object sender, EventArgs e)
        {
            await LoadRecentsAsync();

            // When no recents remain, the screen closes itself instead of showing an empty list.
            if (ChannelDecorators?.Count == 0)
            {
                await NavigationService.Close(this);
            }
        }

        /// <summary>
        /// Builds the decorator of a listed channel.
        /// </summary>
        protected virtual TDecorator CreateChannelDecorator(Channel channel)
        {
            var result = Mvx.IoCProvider.IoCConstruct<TDecorator>();
            result.Channel = channel;
            result.FavouriteText = channel.IsFavourite ? LangResources.unmark_favourite : LangResources.mark_favourite;
            return result;
        }

        /// <summary>
        /// A recent names its channel by id; the stored channels of this type are listed in the
        /// recents' order, the latest first.
        /// </summary>
        private async Task LoadRecentsAsync()
        {
            await loading.WaitAsync();
            try
            {
                await LoadLatestRecentsAsync();
            }
            finally
            {
                loading.Release();
            }
        }

        private async Task LoadLatestRecentsAsync()
        {
            IsLoading = true;
            var channels = new List<Channel>();
            foreach (var recent in await RecentQuery.GetAllAsync())
            {
                if (!Guid.TryParse(recent.EntityUrn, out var channelId))
                    continue;

                var channel = await ChannelQuery.GetSingleAsync(channelId);
                if (channel?.ChannelType == channelType)
                    channels.Add(channel);
            }

            if (ChannelDecorators != null)
            {
                ChannelDecorators.Clear();
                ChannelDecorators.AddRange(channels.Select(CreateChannelDecorator));
            }
            IsLoading = false;
        }
    }
}
