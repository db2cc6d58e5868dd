/*
 * Acts as the iOS application delegate for the MvvmCross app. It registers Setup as the setup type
 * and, at that moment, records the layout of an external display when one is connected. It also
 * clears delivered notifications when the app goes to the background and again when it returns,
 * using a flag that the two lifecycle callbacks share. Background URL session events for one
 * session identifier go to the playlist retriever, and the push device token goes to the remote
 * notification service.
 */
using MelviTra.Contracts.Core.AppUpdate;
using MelviTra.Contracts.Core.NotificationService;
using MelviTra.JobManager.iOS;
using MelviTra.NotificationService.iOS;
using MelviTra.PushService.iOS;
using Foundation;
using Humanizer;
using MvvmCross;
using MvvmCross.Platforms.Ios.Core;
using MyTV.Apple;
using MyTV.Core.Contracts;
using System;
using UIKit;
using UserNotifications;

namespace MyTV.iOS
{
    [Register("AppDelegate")]
    public class AppDelegate : MvxApplicationDelegate, IUNUserNotificationCenterDelegate
    {
        private readonly UserNotificationCenterDelegate userNotificationCenterDelegate;

        public AppDelegate()
        {
            userNotificationCenterDelegate = new UserNotificationCenterDelegate();
        }

        /// <summary>
        /// Set in DidEnterBackground and cleared in OnActivated, so OnActivated can tell a return
        /// from the background apart from other activations, such as the first launch.
        /// </summary>
        private bool appBackgrounded;

        public override void HandleEventsForBackgroundUrl(UIApplication application, string sessionIdentifier, Action completionHandler)
        {
            // Humanizer turns FileSyncService into file_sync_service, and the replace gives
            // file.sync.service. Any other session returns here without calling completionHandler.
            if (sessionIdentifier != nameof(FileSyncService).Underscore().Replace('_', '.'))
                return;

            var playlistRetriever = Mvx.IoCProvider.Resolve<IPlaylistRetriever>();
            playlistRetriever.BackgroundSessionDownloadFound();

            // Runs only after the retriever has been told about the background download.
            completionHandler();
        }

        public override void OnActivated(UIApplication application)
        {
            // Handle UI stuff
            if (appBackgrounded)
            {
                // Clears notifications only on a return from the background. The flag is reset
                // just below, so later activations skip this step.
                UNUserNotificationCenter.Current.RemoveAllDeliveredNotifications();
            }
            appBackgrounded = false;
            base.OnActivated(application);
        }

        public override void DidEnterBackground(UIApplication application)
        {
            appBackgrounded = true;
            UNUserNotificationCenter.Current.RemoveAllDeliveredNotifications();
            base.DidEnterBackground(application);
        }

        public override async void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken)
        {
            await RemoteNotificationService.RegisteredForRemoteNotifications(deviceToken);
        }

        public override void DidReceiveRemoteNotification(UIApplication application, NSDictionary userInfo, Action<UIBackgroundFetchResult> completionHandler)
        {
            base.DidReceiveRemoteNotification(application, userInfo, completionHandler);
        }

        protected override void RegisterSetup()
        {
            // Registers the MvvmCross setup type and then records the external display layout.
            this.RegisterSetupType<Setup>();
            CheckForExternalDisplay();
        }

        private static void CheckForExternalDisplay()
        {
            var newExternalWidth = (nfloat)0;
            var newExternalHeight = (nfloat)0;
            var deviceName = UIDevice.CurrentDevice.Model;
            var resolution = UIScreen.MainScreen.Bounds;
            // Only the second screen is read when more than one exists. With a single screen,
            // DeviceInfo is left unchanged.
            var hasExternalScreen = UIScreen.Screens.Length > 1;
            if (hasExternalScreen)
            {
                var screen = UIScreen.Screens[1];
                var extResolution = screen.Bounds;
                // Width takes the larger bounds side and height the smaller one, so bounds of 1080
                // by 1920 still give 1920 x 1080.
                newExternalWidth = (nfloat)Math.Max(extResolution.Height, extResolution.Width);
                newExternalHeight = (nfloat)Math.Min(extResolution.Height, extResolution.Width);

                DevicePropertyGrid.DeviceInfo = $"Video display setup:\nResolution of Video Area: {newExternalWidth} x {newExternalHeight}, {extResolution}\nResolution of host ({deviceName}): {resolution}";
            }
        }
    }
}
