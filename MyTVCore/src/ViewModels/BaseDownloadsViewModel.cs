using MelviTra.Contracts.Core.NotificationService;
using MelviTra.ServiceModel.Core.Enums;
using MelviTra.RestService;
using MelviTra.ServiceModel.Core;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base downloads view model class.
    /// </summary>
    public abstract partial class BaseDownloadsViewModel<TDecorator> : MvvmCross.ViewModels.MvxNavigationViewModel<Playlist> where TDecorator : class, IDownloadItemDecorator
    {
        protected readonly INotificationService NotificationService;
        protected readonly IDownloadItemQuery DownloadItemQuery;
        protected readonly IDownloadItemCommand DownloadItemCommand;
        private bool isEditing;

        /// <summary>
        /// The list shows the stored download items; decorators are built through the container.
        /// </summary>
        protected BaseDownloadsViewModel(INotificationService notificationService, IDownloadItemQuery downloadItemQuery, IDownloadItemCommand downloadItemCommand)
        {
            NotificationService = notificationService;
            DownloadItemQuery = downloadItemQuery;
            DownloadItemCommand = downloadItemCommand;
        }

        /// <summary>
        /// The screen's title: the playlist's name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The decorators of the stored download items.
        /// </summary>
        public MvxObservableCollection<TDecorator> Downloads { get; } = new MvxObservableCollection<TDecorator>();

        /// <summary>
        /// Whether there are downloads to show, or the empty layout.
        /// </summary>
        public LoadableViewModel LoadingViewModel { get; } = new LoadableViewModel();

        /// <summary>
        /// Gets the playlist.
        /// </summary>
        /// <value>The playlist.</value>
        protected Playlist Playlist { get; private set; }

        /// <summary>
        /// Sets if is editing.
        /// </summary>
        /// <value>If is editing.</value>
        public bool IsEditing { get => isEditing; set => SetIsEditing(value); }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public override void Prepare(Playlist parameter)
        {
            base.Prepare(parameter);

            // The parameter must not be null, since its Title is read straight away.
            Playlist = parameter;
            Name = Playlist.Name;
        }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            // The parameterless Prepare clears all download notifications each time the screen is
            // prepared.
            NotificationService.ClearDownloadingMessage();
        }

        public override Task Initialize() => LoadDownloadsAsync();

        /// <summary>
        /// Performs view appearing.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Observing starts on every appearance. OnDataModelChanged removes itself from
            // DownloadItemCommand.DataModelChanged the first time it runs.
            DownloadItemCommand.DataModelChanged += OnDataModelChanged;
        }

        /// <summary>
        /// Performs view destroy.
        /// </summary>
        /// <param name="viewFinishing">If set to <c>true</c> view finishing.</param>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // Playlist is cleared only when the view is finishing, so a view recreated after a
                // destroy that is not finishing still has it.
                Playlist = null;
            }

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Raises the data model changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private async void OnDataModelChanged(object sender, EventArgs e)
        {
            DownloadItemCommand.DataModelChanged -= OnDataModelChanged;
            await LoadDownloadsAsync();
        }

        /// <summary>
        /// Sets if is editing.
        /// </summary>
        protected virtual void SetIsEditing(bool value) => SetProperty(ref isEditing, value, nameof(IsEditing));

        /// <summary>
        /// Lists the stored download items, each attached to a decorator; no download is started.
        /// </summary>
        private async Task LoadDownloadsAsync()
        {
            var items = await DownloadItemQuery.GetAllAsync();
            Downloads.Clear();
            Downloads.AddRange(items.Select(CreateDecorator));
            LoadingViewModel.HasItems = Downloads.Count > 0;
        }

        /// <summary>
        /// Builds the decorator of a stored download item.
        /// </summary>
        protected virtual TDecorator CreateDecorator(DownloadItem downloadItem)
        {
            var result = Mvx.IoCProvider.IoCConstruct<TDecorator>();
            result.DownloadItem = downloadItem;
            return result;
        }
    }
}
