using MyTV.Core.Decorators;
using MyTV.Core.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base channels view model class.
    /// </summary>
    public abstract partial class BaseChannelsViewModel<TChannelDecorator> : BaseDownloadProgrammeViewModel<Section> where TChannelDecorator : BaseChannelDecorator
    {
        private readonly ChannelType channelType;
        protected readonly IChannelQuery ChannelQuery;
        protected readonly IChannelCommand ChannelCommand;
        private bool isLoading;

        /// <summary>
        /// The list shows the section's channels of channelType; decorators are built through the
        /// container.
        /// </summary>
        protected BaseChannelsViewModel(ChannelType channelType, IChannelQuery channelQuery, IChannelCommand channelCommand)
        {
            this.channelType = channelType;
            ChannelQuery = channelQuery;
            ChannelCommand = channelCommand;
            RefreshCommand = new MvxAsyncCommand(() => LoadChannelsAsync());
            SearchEpgCommand = new MvxAsyncCommand<string>(LoadChannelsAsync);
            ToggleFavouriteCommand = new MvxAsyncCommand<TChannelDecorator>(DoToggleFavouriteCommand);
        }

        /// <summary>
        /// The channels shown, in their order.
        /// </summary>
        public MvxObservableCollection<TChannelDecorator> ChannelDecorators { get; } = new MvxObservableCollection<TChannelDecorator>();

        public bool IsLoading
        {
            get => isLoading;
            protected set => SetProperty(ref isLoading, value);
        }

        /// <summary>
        /// Reloads the section's channels.
        /// </summary>
        public IMvxAsyncCommand RefreshCommand { get; }

        /// <summary>
        /// Shows the section's channels whose name holds the text; an empty text shows them all.
        /// </summary>
        public IMvxAsyncCommand<string> SearchEpgCommand { get; }

        /// <summary>
        /// Marks a channel as favourite, or unmarks it, and stores it.
        /// </summary>
        public IMvxAsyncCommand<TChannelDecorator> ToggleFavouriteCommand { get; }

        /// <summary>
        /// Gets the section.
        /// </summary>
        /// <value>The section.</value>
        public Section Section { get; private set; }

        /// <summary>
        /// Gets the delete channel command.
        /// </summary>
        /// <value>The delete channel command.</value>
        public IMvxCommand<TChannelDecorator> DeleteChannelCommand { get; protected set; }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        /// <param name="section">Section.</param>
        public override void Prepare(Section section)
        {
            base.Prepare(section);

            Section = section;
            ChannelCommand.DataModelChanged += OnDataModelChanged;
        }

        public override Task Initialize() => LoadChannelsAsync();

        /// <summary>
        /// Performs view destroy.
        /// </summary>
        /// <param name="viewFinishing">If set to <c>true</c> view finishing.</param>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // The handler is removed only when the view is finishing. It must be removed
                // before Section is set to null, because the handler reads Section.
                ChannelCommand.DataModelChanged -= OnDataModelChanged;

                Section = null;
            }

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Raises the data model changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        protected async void OnDataModelChanged(object sender, EventArgs e)
        {
            // Each listed decorator is read again from the store. A channel no longer stored is
            // ignored.
            foreach (var listed in ChannelDecorators.ToList())
            {
                var item = await ChannelQuery.GetSingleAsync(listed.Channel.Id.GetValueOrDefault());
                if (item != null)
                {
                    // The channel, the favourite flag and the favourite button text are updated
                    // together. This keeps the text in step with the flag.
                    listed.Channel = item;
                    listed.IsFavourite = item.IsFavourite;
                    if (listed.IsFavourite) listed.FavouriteText = LangResources.unmark_favourite;
                    else listed.FavouriteText = LangResources.mark_favourite;
                }
            }
        }

        /// <summary>
        /// Builds the decorator of a listed channel.
        /// </summary>
        protected virtual TChannelDecorator CreateChannelDecorator(Channel channel)
        {
            var decorator = Mvx.IoCProvider.IoCConstruct<TChannelDecorator>();
            decorator.Channel = channel;
            decorator.FavouriteText = channel.IsFavourite ? LangResources.unmark_favourite : LangResources.mark_favourite;
            return decorator;
        }

        /// <summary>
        /// A custom section (the favourites, without an id) lists the playlist's favourites of
        /// this type; any other section its own channels, or those whose name holds the text.
        /// </summary>
        private async Task LoadChannelsAsync(string text = null)
        {
            IsLoading = true;
            Channel[] channels;
            if (Section.IsCustom)
                channels = await ChannelQuery.GetFavouritesInPlaylistAsync(Section.PlaylistId.GetValueOrDefault(), channelType);
            else if (!string.IsNullOrEmpty(text))
                channels = channelType == ChannelType.Live ? await ChannelQuery.SearchLivesAsync(text, sectionId: Section.Id)
                    : channelType == ChannelType.Vod ? await ChannelQuery.SearchVodsAsync(text, sectionId: Section.Id)
                    : await ChannelQuery.SearchTvSeriesAsync(text, sectionId: Section.Id);
            else
                channels = channelType == ChannelType.Live ? await ChannelQuery.GetLivesInSectionAsync(Section.Id.GetValueOrDefault())
                    : channelType == ChannelType.Vod ? await ChannelQuery.GetVodsInSectionAsync(Section.Id.GetValueOrDefault())
                    : await ChannelQuery.GetTvSeriesInSectionAsync(Section.Id.GetValueOrDefault());

            ChannelDecorators.Clear();
            ChannelDecorators.AddRange(channels.Select(CreateChannelDecorator));
            IsLoading = false;
        }

        private async Task DoToggleFavouriteCommand(TChannelDecorator decorator)
        {
            decorator.IsFavourite = !decorator.IsFavourite;
            await ChannelCommand.UpdateChannels(new[] { decorator.Channel });
        }
    }
}
