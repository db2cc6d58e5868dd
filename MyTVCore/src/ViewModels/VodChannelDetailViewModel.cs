/*
 * Backs the detail screen of one film: navigation hands it a VodChannelDecorator, Prepare stores
 * it and builds the screen's commands, and Initialize waits for the film's info when it is
 * missing. The commands either navigate (full-screen player, poster, close), raise events for the
 * view to act on (trailer URL, reminder), or toggle the favourite flag and store it through
 * channelCommand. MvvmCross calls Prepare before Initialize, and both work on the same decorator.
 * HandleMovieDetailSwitchCommand can later replace that decorator. Leaving the view stops the
 * decorator following progress.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.Core.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
    public partial class VodChannelDetailViewModel
        : MvxNavigationViewModel<VodChannelDecorator>,
            Contracts.ICloseable
    {
        #region Properties

        /// <summary>
        /// The command lambdas read this property when they run, not when they are built, so after
        /// a switch they act on the new film.
        /// </summary>
        public VodChannelDecorator VodChannelDecorator { get; private set; }

        /// <summary>
        /// True only while Initialize waits for missing film info.
        /// </summary>
        public bool IsLoading { get; private set; }

        /// <summary>
        /// The title of the film, as the calendar event of a reminder takes it.
        /// </summary>
        public string Title => VodChannelDecorator?.Title ?? VodChannelDecorator?.Name;

        /// <summary>
        /// When the reminder was asked for; the event lasts the film's runtime.
        /// </summary>
        public DateTimeOffset StartTime { get; private set; }

        /// <summary>
        /// Runtime is in minutes: a runtime of 95 puts EndTime 95 minutes after StartTime, and a
        /// film without info gives an EndTime equal to StartTime.
        /// </summary>
        public DateTimeOffset EndTime => StartTime.AddMinutes(VodChannelDecorator?.MovieInfo?.Runtime ?? 0);

        #endregion

        /// <summary>
        /// Stores the film's channel when FavouriteCommand toggles it.
        /// </summary>
        private readonly IChannelCommand channelCommand;
        private readonly IUserDialogs userDialogs;
        private readonly ILogger<VodChannelDetailViewModel> logger;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VodChannelDetailViewModel(IChannelCommand channelCommand, IUserDialogs userDialogs, ILogger<VodChannelDetailViewModel> logger)
        {
            this.channelCommand = channelCommand;
            this.userDialogs = userDialogs;
            this.logger = logger;
        }

        #region Commands

        /// <summary>
        /// Null until Prepare assigns it.
        /// </summary>
        public IMvxCommand PlayCommand { set; get; }

        public IMvxCommand ReminderCommand { set; get; }

        public IMvxCommand TrailerCommand { set; get; }

        public IMvxCommand CloseCommand { set; get; }

        public IMvxCommand OpenPosterCommand { set; get; }

        public IMvxCommand DownloadCommand { set; get; }

        public IMvxCommand CancelDownloadCommand { set; get; }

        public IMvxCommand FavouriteCommand { set; get; }

        public IMvxCommand<VodChannelDecorator> HandleMovieDetailSwitchCommand { set; get; }

        #endregion

        #region Events

        /// <summary>
        /// Carries the first trailer URL, which can be null.
        /// </summary>
        public event EventHandler<string> TrailerUrlOpenRequested;

        /// <summary>
        /// Raised after StartTime is set, so handlers can read Title, StartTime and EndTime.
        /// </summary>
        public event EventHandler ReminderRequested;

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Prepare(VodChannelDecorator parameter)
        {
            // Must be assigned before anything below reads VodChannelDecorator, because the
            // commands built below use it.
            VodChannelDecorator = parameter;
            IsLoading = false;
            // Asks the view for a reminder of the film from now on.
            ReminderCommand = new MvxCommand(() =>
            {
                // Set before the event is raised, so handlers see the time of this press.
                StartTime = DateTimeOffset.Now;
                ReminderRequested?.Invoke(this, EventArgs.Empty);
            });

            FavouriteCommand =
                new MvxCommand(
                    async () =>
                    {
                        // Snapshot taken before the optimistic change so a failed store can roll
                        // it back.
                        var wasFavourite  = VodChannelDecorator.IsFavourite;
                        try
                        {
                            // Optimistic toggle shown before the store answers.
                            VodChannelDecorator.IsFavourite = !VodChannelDecorator.IsFavourite;
                            // The label names the next action: a film that is now a favourite
                            // offers to unmark it.
                            VodChannelDecorator.FavouriteText = VodChannelDecorator.IsFavourite ? LangResources.unmark_favourite : LangResources.mark_favourite;
                            await channelCommand.UpdateChannels(new[] { VodChannelDecorator.Channel });
                        }
                        catch(Exception e)
                        {
                            VodChannelDecorator.IsFavourite = wasFavourite;
                            logger.LogError(e, "A problem occurred storing the movie as favourite");
#pragma warning disable 4014
                            // Not awaited, so the command ends while the alert is still open. The
                            // film's name is shown with the error text.
                            userDialogs.AlertAsync(
                                LangResources.error,
                                VodChannelDecorator?.Name);
#pragma warning restore 4014
                        }
                    });

            // Starts full-screen playback of the film from the beginning.
            PlayCommand =
                new MvxCommand(
                    () =>
                    {
#pragma warning disable 4014
                        // Navigation is not awaited. A film without a Playlist gets one holding
                        // only its section's PlaylistId. Url must be an absolute URI, or the Uri
                        // constructor throws before any navigation.
                        NavigationService
                           .Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(
                                new PlayerInfoDecorator
                                {
                                    Playlist = VodChannelDecorator.Playlist ?? new Playlist { Id = VodChannelDecorator.Section?.PlaylistId },
                                    Section = VodChannelDecorator.Section,
                                    Channel = VodChannelDecorator.Channel,
                                    MovieInfo = VodChannelDecorator.MovieInfo,
                                    MediaUri = new Uri(VodChannelDecorator.Url)
                                 });
#pragma warning restore 4014
                    });

            TrailerCommand = new MvxCommand(DoTrailerCommand);
            // MvxAsyncCommand awaits these navigation tasks, unlike the not-awaited calls above.
            CloseCommand = new MvxAsyncCommand(() => NavigationService.Close(this));
            OpenPosterCommand = new MvxAsyncCommand(() => NavigationService.Navigate<VodChannelDetailPosterViewModel, VodChannelDecorator>(VodChannelDecorator));

            HandleMovieDetailSwitchCommand = new MvxCommand<VodChannelDecorator>(
                vod =>
                {
                    VodChannelDecorator = vod;
                    // Raised by hand because the auto-property's setter sends no change
                    // notification.
                    RaisePropertyChanged(nameof(VodChannelDecorator));
                });
        }

        /// <summary>
        /// A film opened before its info was loaded loads it now; the screen shows it is loading
        /// meanwhile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task Initialize()
        {
            // A film that already has info needs no load, and IsLoading stays false as Prepare
            // left it.
            if (VodChannelDecorator.MovieInfo != null)
                return;

            IsLoading = true;
            var loaded = new TaskCompletionSource<bool>();
            // TrySetResult makes a second LoadCompleted harmless.
            EventHandler onLoaded = (s, e) => loaded.TrySetResult(true);
            VodChannelDecorator.LoadCompleted += onLoaded;
            VodChannelDecorator.LoadIfNeededAsync();
            // A film that cannot be loaded (no section) raises no LoadCompleted.
            await Task.WhenAny(loaded.Task, Task.Delay(TimeSpan.FromSeconds(30)));
            // Removed after either outcome, so a LoadCompleted that arrives after the 30-second
            // timeout is ignored here.
            VodChannelDecorator.LoadCompleted -= onLoaded;
            IsLoading = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Runs after the base call. The null check covers a decorator that was never set.
            VodChannelDecorator?.UnsubscribeFromProgress();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoTrailerCommand()
        {
            // Null when the film has no info or no video URLs.
            TrailerUrlOpenRequested?.Invoke(this, VodChannelDecorator.MovieInfo?.VideoUrls?.FirstOrDefault());
        }

        /// <summary>
        /// Static, so it cannot reach the injected userDialogs and uses UserDialogs.Instance
        /// instead. A null progress gets no handler, and the handler is never detached here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterDownloadStatusChanged(
            DownloadProgress progress,
            CancellationToken token = default)
        {
            if(progress == null) return;

            progress
                .DownloadStatusChanged
                += async (sender, status) =>
                   {
                       // Only Error shows an alert. Every other status is silent.
                       switch(status)
                       {
                           case DownloadStatus.Error:
                               await Acr.UserDialogs.UserDialogs
                                    .Instance
                                    .AlertAsync(
                                         LangResources.error);
                               break;
                           case DownloadStatus.Downloading:
                           case DownloadStatus.Downloaded:
                           case DownloadStatus.Cancelled:
                           default: break;
                       }
                   };
        }

        #endregion
    }
}
