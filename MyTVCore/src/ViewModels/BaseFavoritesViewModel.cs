using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.Core.Localization;
using MyTV.DataModel.Contracts;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MyTV.Core.Decorators;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base favorites view model class.
    /// </summary>
    public abstract partial class BaseFavoritesViewModel<TDecorator> : MvvmCross.ViewModels.MvxNavigationViewModel where TDecorator : BaseChannelDecorator
    {
        private readonly ChannelType channelType;

        /// <summary>
        /// One load at a time, in the order of the changes, so the last change's list is shown.
        /// </summary>
        private readonly SemaphoreSlim loading = new SemaphoreSlim(1, 1);
        protected readonly IChannelQuery ChannelQuery;
        protected readonly IChannelCommand ChannelCommand;
        private bool isEditing;

        /// <summary>
        /// The list shows the favourites of channelType; decorators are built through the container.
        /// </summary>
        protected BaseFavoritesViewModel(ChannelType channelType, IChannelQuery channelQuery, IChannelCommand channelCommand)
        {
            this.channelType = channelType;
            ChannelQuery = channelQuery;
            ChannelCommand = channelCommand;
            StartEditingCommand = new MvxCommand(() => IsEditing = true);
            DeleteCommand = new MvxAsyncCommand<TDecorator>(DoDeleteCommand);
        }

        /// <summary>
        /// The favourite channels shown.
        /// </summary>
        public MvxObservableCollection<TDecorator> ChannelDecorators { get; private set; }

        public MvxObservableCollection<TDecorator> Favorites => ChannelDecorators;

        public string Name => LangResources.favourites;

        /// <summary>
        /// Tells the view whether there are favourites to show.
        /// </summary>
        public LoadableViewModel LoadingViewModel { get; } = new LoadableViewModel();

        public bool IsEditing
        {
            get => isEditing;
            set => SetProperty(ref isEditing, value);
        }

        public IMvxCommand StartEditingCommand { get; }

        /// <summary>
        /// Unmarks a favourite, stores it and takes it off the list.
        /// </summary>
        public IMvxAsyncCommand<TDecorator> DeleteCommand { get; }

        /// <summary>
        /// Opens the selected favourite.
        /// </summary>
        public IMvxCommand<TDecorator> NextWindowCommand { get; protected set; }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            // The decorators are built only once. A later Prepare on the same instance keeps the
            // existing collection. Each decorator also keeps its source channel.
            if (ChannelDecorators is null)
            {
                ChannelDecorators = new MvxObservableCollection<TDecorator>();
            }
        }

        public override Task Initialize() => LoadFavouritesAsync();

        /// <summary>
        /// Performs view appearing.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            ChannelCommand.DataModelChanged -= OnDataModelChanged;
            ChannelCommand.DataModelChanged += OnDataModelChanged;
        }

        /// <summary>
        /// Performs view destroy.
        /// </summary>
        /// <param name="viewFinishing">If set to <c>true</c> view finishing.</param>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                ChannelCommand.DataModelChanged -= OnDataModelChanged;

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
        private async void OnDataModelChanged(object sender, System.EventArgs e)
        {
            await LoadFavouritesAsync();

            // When no favourites remain, the screen closes itself instead of showing an empty
            // list.
            if (ChannelDecorators?.Count == 0)
            {
                await NavigationService.Close(this);
            }
        }

        /// <summary>
        /// Builds the list from the stored favourites of this type.
        /// </summary>
        private async Task LoadFavouritesAsync()
        {
            await loading.WaitAsync();
            try
            {
                var favourites = await ChannelQuery.GetFavouritesAsync(channelType);
                if (ChannelDecorators is null)
                    return;

                ChannelDecorators.Clear();
                ChannelDecorators.AddRange(favourites.Select(CreateChannelDecorator));
                LoadingViewModel.HasItems = ChannelDecorators.Count > 0;
            }
            finally
            {
                loading.Release();
            }
        }

        /// <summary>
        /// Builds the decorator of a listed favourite.
        /// </summary>
        protected virtual TDecorator CreateChannelDecorator(Channel channel)
        {
            var result = Mvx.IoCProvider.IoCConstruct<TDecorator>();
            result.Channel = channel;
            result.FavouriteText = LangResources.unmark_favourite;
            return result;
        }

        private async Task DoDeleteCommand(TDecorator decorator)
        {
            ChannelDecorators.Remove(decorator);
            LoadingViewModel.HasItems = ChannelDecorators.Count > 0;
            decorator.IsFavourite = false;
            await ChannelCommand.UpdateChannels(new[] { decorator.Channel });
        }
    }
}
