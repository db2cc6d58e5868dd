using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MoreLinq;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.Core.Decorators;
using MyTV.Core.Services;
using MyTV.Core.Services.Contracts;
using MyTV.DataModel;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
    public partial class VodChannelDetailViewModel
        : MvxNavigationViewModel<VodChannelDecorator>,
            Contracts.ICloseable
    {
        #region Properties

        /// <summary>
        /// The title shown on this screen. Every command reads this property when it runs, so after
        /// HandleMovieDetailSwitchCommand swaps it, the commands act on the new title.
        /// </summary>
        public VodChannelDecorator VodChannelDecorator { get; private set; }

        public bool IsLoading { get; private set; }

        #endregion

        #region Commands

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

        public event EventHandler<string> TrailerUrlOpenRequested;

        public event EventHandler ReminderRequested;

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Prepare(VodChannelDecorator parameter)
        {
            // Must be assigned before anything below reads VodChannelDecorator, because the
            // recommendation query and the reminder subscription both use it.
            VodChannelDecorator = parameter;
            IsLoading = false;
            var language = SettingsService.GetSelectedLanguage();
            // Suggestions are other visible titles in the same genre. Reverse then Take(30) keeps
            // the last 30 in source order, and Shuffle gives a new order on every Prepare. With 45
            // matches you get the last 30; with 5 you get all 5; with none the list is empty.
            var recommendations =
                DataModel
                    .Section
                    .Channel
                    .Where(c => c.GenreName == VodChannelDecorator.GenreName && c.Id != VodChannelDecorator.ChannelId && c.IsVisible != BackendStatus.NotVisible)
                    .Reverse()
                    .Take(30)
                    .Select(c => c.ToVodDecorator(language))
                    .Shuffle()
                    .ToList();
            
            SuggestedMovies = recommendations;
            var userFullname = SettingsService.GetUserFullname();
            // Forwards the decorator's reminder state change to the view with the original sender
            // and args. The handler is attached to the decorator passed to Prepare.
            VodChannelDecorator.OnReminderStateChanged += (s, e) =>
            {
                ReminderRequested?.Invoke(s, e);
            };

            var isFav = VodChannelDecorator.IsFavourite;
            // Shared by every run of FavouriteCommand, so a new tap can stop the reset timer left
            // running by the previous tap.
            System.Timers.Timer tmr = null;
            FavouriteCommand =
                new MvxCommand(
                    async () =>
                    {
                        // Snapshot taken before the optimistic change so a failed request can roll
                        // it back.
                        var preScale = VodChannelDecorator.Scale;
                        var preFavours  = VodChannelDecorator.IsFavourite;
                        var preFavCount = VodChannelDecorator.FavouriteCount;
                        try
                        {
                            // Press feedback: the item shrinks to 0.9 until the timer below sets
                            // it back to 1.
                            VodChannelDecorator.Scale  = 0.9;
                            // Optimistic toggle shown before the server answers. The count moves
                            // with the new state: 12 becomes 13 on marking and 11 on unmarking.
                            VodChannelDecorator.IsFavourite = !VodChannelDecorator.IsFavourite;
                            VodChannelDecorator.FavouriteCount
                                += VodChannelDecorator.IsFavourite
                                       ? 1
                                       : -1;
                            var succ =
                                await RestService
                                  .MarkMovieAsFavourite(
                                       isFav,
                                       VodChannelDecorator.ChannelId,
                                       userFullname);
                            // A false reply reverts the flag and the count. The scale is still
                            // handled by the timer below.
                            if (!succ)
                            {
#pragma warning disable 4014
                                // Not awaited, so the alert stays open while the scale reset is
                                // scheduled.
                                UserDialogs.AlertAsync(
                                    "Favourites is currently not available",
                                    "Something went wrong",
                                    Translations.Okay);
#pragma warning restore 4014
                                VodChannelDecorator.IsFavourite = preFavours;
                                VodChannelDecorator.FavouriteCount
                                     = preFavCount;
                            }

                            // System.Timers.Timer keeps AutoReset true by default. Elapsed
                            // therefore sets Scale to 1 every 100 ms, on a thread-pool thread,
                            // until the next tap stops it.
                            tmr?.Stop();
                            tmr = new System.Timers.Timer(100);
                            tmr.Elapsed += (_s, _e) => VodChannelDecorator.Scale = 1;
                            tmr.Start();
                        }
                        catch(Exception e)
                        {
                            // The reset timer is not started on this path, so the scale is put
                            // back here directly.
                            VodChannelDecorator.Scale = preScale;
                            Logger.Log(
                                MvxLogLevel.Error,
                                () => "A problem occurred sending the movie as favourite",
                                e);
                            // userFullname may be null, and "N/A" is sent in that case.
                            Crashes.TrackError(
                                e,
                                new System.Collections.Generic.Dictionary<string, string>
                                {
                                    {"Exception", "Exception"},
                                    {"Movie", $"{VodChannelDecorator?.Name}: {VodChannelDecorator?.ChannelId}"},
                                    {"UserFullname", userFullname ?? "N/A"},
                                    {"Stack Trace", e.ToString()}
                                });
#pragma warning disable 4014
                            UserDialogs.AlertAsync(
                                "An exception has occurred while sending the movie as favourite, if it persists please contact the developer",
                                "Something went wrong",
                                Translations.Okay);
#pragma warning restore 4014
                        }
                    });

            // Starts full-screen playback from the beginning with autoplay. Href is used for both
            // the embedded and the web link. ShowsVideo is always true unless the title is a
            // RadioChannelDecorator, which supplies its own flag.
            PlayCommand =
                new MvxCommand(
                    () =>
                    {
#pragma warning disable 4014
                        // Navigation is fire-and-forget, and the command returns before the player
                        // opens.
                        NavigationService
                           .Navigate<VideoPlayerViewModel, VideoPlayerParameter>(
                                new VideoPlayerParameter
                                {
                                    FeedData  = new FeedData
                                                {
                                                    description = VodChannelDecorator.Synopsis,
                                                    href = new Href
                                                           {
                                                               app_embed = VodChannelDecorator.Href,
                                                               web       = VodChannelDecorator.Href
                                                           },
                                                    section = "MyTV",
                                                    title = VodChannelDecorator.Name
                                                },
                                    SeekTo   = TimeSpan.Zero,
                                    ChannelId  = VodChannelDecorator.ChannelId,
                                    IsRadio    = VodChannelDecorator is RadioChannelDecorator,
                                    Autoplay   = true,
                                    ShowsVideo = VodChannelDecorator is RadioChannelDecorator
                                                     ? ((RadioChannelDecorator)VodChannelDecorator)
                                                     .ShowsVideo
                                                     : true,
                                    MimeType = VodChannelDecorator.MimeType,
                                    LinkType = VodChannelDecorator.LinkType,
                                    Price = VodChannelDecorator.PurchasePrice,
                                    IsFavourite = VodChannelDecorator.IsFavourite,
                                    PurchaseType = BackendPurchaseType.Single,
                                    ListOfServicesAllowed = VodChannelDecorator.AllowedOperators,
                                    IsVod  = true,
                                    Language = SettingsService.GetSelectedLanguage(),
                                    StartPage = VodChannelDecorator.StartPage,
                                    DefaultPaymentMethod = SettingsService.GetDefaultPaymentMethod(),
                                    DefaultPaymentMethodStatus = SettingsService.GetDefaultPaymentMethodStatus()
                                 },
                                MyTV.Core.PresentationIntent
                                      .FullScreen);
#pragma warning restore 4014
                    });

            ReminderCommand = new MvxCommand(DoReminderCommand);
            TrailerCommand = new MvxCommand(DoTrailerCommand);
            // A downloaded title gets a delete/share menu. Any other title starts a download and
            // hooks the status alerts.
            DownloadCommand = new MvxCommand(
                () =>
                {
                    if (VodChannelDecorator.IsDownloaded)
                    {
                        var menu = new MvxMenu(VodChannelDecorator.Name);
                        menu.Add(
                            MvxMenuItem.CreateTextOnly(
                                Translations.DeleteMovieFromDevice,
                                () =>
                                {
                                    // Removing a downloaded file goes through CancelDownload with
                                    // the API movie model.
                                    DownloadService.CancelDownload(
                                        VodChannelDecorator.ToApiModel()
                                                           .Movie);
                                }));
                        menu.Add(
                            MvxMenuItem.CreateTextOnly(
                                Translations.ShareMyTVMovie,
                                () =>
                                {
                                    ShareService
                                       .Share(
                                            $"MyTV - {VodChannelDecorator.Name}",
                                            $"{VodChannelDecorator.Name}\n{VodChannelDecorator.Synopsis}\n{VodChannelDecorator.Href}",
                                            $"MyTV - {VodChannelDecorator.Name}");
                                }));
                        UserDialogs.AlertAsync(menu, "");
                    }
                    else
                    {
                        // TriggerDownload may return null, and RegisterDownloadStatusChanged
                        // ignores null.
                        RegisterDownloadStatusChanged(
                            VodChannelDecorator.TriggerDownload());
                    }
                });
            CancelDownloadCommand = new MvxCommand(DoCancelDownloadCommand);

            // Swaps the shown title in place. The explicit property-changed event is needed
            // because the setter raises nothing.
            HandleMovieDetailSwitchCommand = new MvxCommand<VodChannelDecorator>(
                vod =>
                {
                    VodChannelDecorator = vod;
                    RaisePropertyChanged(nameof(VodChannelDecorator));
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Detaches from download progress once the view is gone.
            DownloadService.ProgressChanged -= RegisterDownloadStatusChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoReminderCommand()
        {
#pragma warning disable 4014
            // Runs on the thread pool and is not awaited. Decorator and settings updates happen
            // off the UI thread.
            Task.Run(
                async () =>
                {
                    // The shared text is the synopsis, the "watch trailer" label and the trailer
                    // URL, separated by newlines.
                    var movieTitle = $"{VodChannelDecorator.Name}";
                    var movieText = $"{VodChannelDecorator.Synopsis}\n{Translations.WatchTrailer}\n{VodChannelDecorator.Trailer}";
                    var movieLink = new MovieLink(VodChannelDecorator.Href);

                    // The current flag picks the branch: an existing reminder is undone, otherwise
                    // one is requested.
                    if(VodChannelDecorator.HasReminder)
                    {
                        var condition
                             = ReminderService
                              .RemindUndo(
                                   new Reminder(
                                        movieTitle,
                                        movieText,
                                        DateTime.Now),
                                   movieLink);

                        // Each branch logs a "reminder" event both before and after the service
                        // result is applied, with HasReminder at that moment.
                        GAService
                           .TrackEventCustomized(
                                "reminder",
                                new
                                {
                                    Title    = Translations.AddReminder,
                                    IsActive = VodChannelDecorator.HasReminder
                                });

                        // On a false result the flag is set to true and a ReminderModel is stored
                        // with the channel id and the current time.
                        if(condition) {}
                        else
                        {
                            VodChannelDecorator.HasReminder = true;
                            MvxSettings.Set(
                                new ReminderModel(
                                    movieTitle,
                                    movieText,
                                    new MovieLink(VodChannelDecorator.Href),
                                    VodChannelDecorator.ChannelId,
                                    DateTime.Now));
                        }

                        GAService
                           .TrackEventCustomized(
                                "reminder",
                                new
                                {
                                    Title    = Translations.RemovedReminder,
                                    IsActive = VodChannelDecorator.HasReminder
                                });
                    }
                    else
                    {
                        var condition
                             = ReminderService
                              .RemindMe(
                                   new Reminder(
                                        movieTitle,
                                        movieText,
                                        DateTime.Now),
                                   movieLink);

                        GAService
                           .TrackEventCustomized(
                                "reminder",
                                new
                                {
                                    Title    = Translations.AddReminder,
                                    IsActive = VodChannelDecorator.HasReminder
                                });

                        if(condition) {}
                        else
                        {
                            VodChannelDecorator.HasReminder = true;
                            MvxSettings.Set(
                                new ReminderModel(
                                    movieTitle,
                                    movieText,
                                    new MovieLink(VodChannelDecorator.Href),
                                    VodChannelDecorator.ChannelId,
                                    DateTime.Now));
                        }

                        GAService
                           .TrackEventCustomized(
                                "reminder",
                                new
                                {
                                    Title    = Translations.AddReminder,
                                    IsActive = VodChannelDecorator.HasReminder
                                });
                    }
                });
#pragma warning restore 4014
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoTrailerCommand()
        {
            // Only raises the event with the trailer URL. The subscribed view decides how to open
            // it.
            TrailerUrlOpenRequested?.Invoke(this, VodChannelDecorator.Trailer);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoCancelDownloadCommand()
        {
            // Confirmation menu. The first item cancels the download; the second has no action and
            // only closes the menu.
            var downloadMenu =
                new MvxMenu(Translations.CancelDownloadOf(VodChannelDecorator.Name));
            downloadMenu.Add(
                MvxMenuItem.CreateWithAction(
                    Translations.Cancel,
                    () =>
                    {
                        DownloadService.CancelDownload(
                            VodChannelDecorator.ToApiModel()
                                               .Movie);
                    }));
            downloadMenu.Add(
                MvxMenuItem.CreateWithAction(Translations.IDoNotWantToCancel)
            );

#pragma warning disable 4014
            UserDialogs.AlertAsync(downloadMenu, "");
#pragma warning disable 4014
        }

        /// <summary>
        /// Static, so the handler keeps no reference to the view model. Alerts go through the
        /// UserDialogs singleton. Each call adds another handler to the given progress object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterDownloadStatusChanged(
            DownloadProgress progress,
            CancellationToken token = default)
        {
            if(progress == null) return;

            progress
                .StatusChanged
                += async (sender, status) =>
                   {
                       // Only Waiting (slow download) and Error show an alert. Every other status
                       // is silent.
                       switch(status)
                       {
                           case DownloadStatus.Waiting:
                               await Acr.UserDialogs.UserDialogs
                                    .Instance
                                    .AlertAsync(
                                         Translations
                                            .ADownloadIndicatesBeingSlow);
                               break;
                           case DownloadStatus.Error:
                               await Acr.UserDialogs.UserDialogs
                                    .Instance
                                    .AlertAsync(
                                         Translations.DownloadFailedAlert);
                               break;
                           case DownloadStatus.InProgress:
                           case DownloadStatus.Completed:
                           case DownloadStatus.Canceled:
                           default: break;
                       }
                   };
        }

        #endregion
    }
}
