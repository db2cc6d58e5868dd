/*
 * Handles user-notification events. A notification that arrives while the app is in the foreground
 * is still shown as an alert. A tapped notification whose payload has an "entityUrn" key is routed
 * to a screen. The URN is first tried as a playlist; failing that, it is looked up in the download
 * cache and opened in the channel or movie player. Services are resolved from the Mvx IoC
 * container at call time, so the container must be set up before a response arrives.
 */
using System;
using System.Threading.Tasks;
using System.Linq;

using UIKit;
using WebKit;
using Foundation;
using CoreGraphics;
using UserNotifications;

using MelviTra.AppInfo.iOS;
using MelviTra.Components.iOS.Constants;
using MelviTra.Contracts.Core.AppInfo;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.FileSystem.iOS;
using MelviTra.Contracts.Core.Analytics;
using MelviTra.Contracts.Core.RestService;
using MelviTra.DeviceInfo.iOS;
using MelviTra.JobManager.BackgroundJobs;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.Contracts.Core.PushService;
using MelviTra.NotificationService.iOS;
using MelviTra.PushService;
using MelviTra.PushService.iOS;
using MelviTra.RestService.FlurlHttpClient;
using MelviTra.RestService.iOS;
using DryIoc;
using MvvmCross;
using MvvmCross.Navigation;
using MyTV.Apple;
using MyTV.Core.AppCenter.Services;
using MyTV.Core.Contracts;
using MyTV.Core.Database.FreeIptv;
using MyTV.Core.ViewModels;
using MyTV.DataModel;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Repository;
using MyTV.App.Services;
using MyTV.Apple.Services;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;
using MyTV.Backend.Enums;
using PlaylistType = MelviTra.JobManager.BackgroundJobs.PlaylistType;

namespace MyTV.Apple
{
    public class UserNotificationCenterDelegate : UNUserNotificationCenterDelegate
    {
        public UserNotificationCenterDelegate()
        {
        }

        /// <summary>
        /// Called for notifications that arrive while the app is in the foreground. Passing Alert
        /// asks the system to show the notification rather than suppress it.
        /// </summary>
        public override void WillPresentNotification(UNUserNotificationCenter center, UNNotification notification, Action<UNNotificationPresentationOptions> completionHandler)
        {
            // Tell system to display the notification anyway or not
            completionHandler(UNNotificationPresentationOptions.Alert);
        }

        /// <summary>
        /// This is async void because it overrides a callback, so every exception is caught here.
        /// The finally block runs the completion handler after the navigation attempts finish or
        /// fail, including on the early returns.
        /// </summary>
        public override async void DidReceiveNotificationResponse(UNUserNotificationCenter center, UNNotificationResponse response, Action completionHandler)
        {
            try
            {
                var info = response.Notification.Request.Content.UserInfo;

                // Keys are cast to NSString to compare them. A key of another type throws
                // InvalidCastException, which the catch below logs.
                if (info.Any(t => ((NSString)t.Key).ToString() == "entityUrn"))
                {
                    // Dictionary keys are unique, so at most one entry matches here.
                    var entityUrn = new EntityUrn(info.SingleOrDefault(t => ((NSString)t.Key).ToString() == "entityUrn").ToEntityUrnString());


                    var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

                    // A URN that resolves to a playlist opens the playlist screen, and the
                    // download cache is never checked. The cache is tried only when this returns
                    // false.
                    if (await OpenPlaylistItem(entityUrn, navigationService))
                    {
                        Console.WriteLine("OpenPlaylistItem");

                        return;
                    }
                    else if (await OpenDownloadItem(entityUrn, navigationService))
                    {
                        Console.WriteLine("OpenDownloadItem");

                        return;
                    }
                }

                // Reached when the payload has no entityUrn key or neither lookup opened a screen.
                // The whole payload is then logged.
                Console.WriteLine("Did Receive Notification Response - {0}", response.Notification.Request.Content.UserInfo);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                // The system expects this handler to be called once the response has been handled.
                completionHandler?.Invoke();
            }
        }

        /// <summary>
        /// Returns false when the playlist service finds nothing for the URN string. Otherwise it
        /// returns the result of the navigation call.
        /// </summary>
        public static async Task<bool> OpenPlaylistItem(EntityUrn entityUrn, IMvxNavigationService navigationService)
        {
            var playlist = await Mvx.IoCProvider.Resolve<IPlaylistService>().GetPlaylist(entityUrn.ToString()).ConfigureAwait(false);

            if (playlist != null)
            {
                // The navigation parameter carries the playlist's id and its type as a URN string.
                return await navigationService?.Navigate<PlaylistViewModel, PlaylistType2ViewModel>(new PlaylistType2ViewModel(playlist.Id, playlist.Type.ToUrnString()));
            }

            return false;
        }

        /// <summary>
        /// Looks up a cached download whose Id equals the URN string and opens it as a channel or a
        /// movie. Returns false when nothing matches or the member type is neither.
        /// </summary>
        public static async Task<bool> OpenDownloadItem(EntityUrn entityUrn, IMvxNavigationService navigationService)
        {
            var downloadItemQuery = Mvx.IoCProvider.Resolve<IDownloadItemQuery>();
            var movieInfoQuery = Mvx.IoCProvider.Resolve<IMovieInfoQuery>();
            var navigationManager = Mvx.IoCProvider.Resolve<INavigationManager>();

            var cacheResponse = await downloadItemQuery.Query(x => x.Id == entityUrn.ToString());
            if (cacheResponse.Any())
            {
                // SingleOrDefault throws if more than one cached item has this Id. The exception
                // reaches DidReceiveNotificationResponse, which logs it.
                switch (cacheResponse.SingleOrDefault().Type)
                {
                    case PlaylistMemberType1.ChannelMember:
                        // The channel lookup starts here without waiting. The view model factory
                        // awaits this same task twice, so both arguments receive the one channel
                        // result.
                        var channel = Mvx.IoCProvider.Resolve<IChannelService>().GetFreeIPTVChannel(cacheResponse.SingleOrDefault().MemberId, null);

                        return await navigationManager?.NavigateTask<ChannelPlayerViewModel>(async () => 
                            new ChannelPlayerViewModel(await channel, await channel, null));
                    case PlaylistMemberType1.MovieMember:
                        // The resolved player info service is wrapped in PlayerInfoDecorator
                        // before player info is built.
                        var playerInfo = new PlayerInfoDecorator(Mvx.IoCProvider.Resolve<IPlayerInfoService>());

                        // Player info is built from the cached file's Path. The title comes from
                        // the movie info whose Id equals the cached item's MemberId.
                        return await navigationManager?.NavigateTask<PlayerViewModel>(async () =>
                            new PlayerViewModel(await playerInfo.BuildPlayerInfo(cacheResponse.First().Path,
                                (await movieInfoQuery.Query(mi => mi.Id == cacheResponse.SingleOrDefault().MemberId)).SingleOrDefault().Name)));
                    // Other member types are not opened from a notification.
                    default:
                        return false;
                }
            }

            return false;
        }
    }
}
