/*
 * Extends the player presenter so that it tracks whether the device is casting. It does not start
 * watching the casting state straight away. When the app signals that its presenter is ready, it
 * subscribes to the device status and copies every casting value it receives into IsDeviceCasting.
 */
using System;
using MelviTra.Player.Apple.ViewControllers;
using MelviTra.Player.Notifications;
using GoogleCast;
using GoogleCast.Models;
using MvvmCross;
using MvvmCross.Platforms.Ios.Presenters;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MyTV.Apple.Shared.Views.Player;
using MyTV.Apple.ViewControllers.Player;
using MyTV.Core;
using MyTV.Core.Decorators;
using MyTV.Core.Extensions;
using MyTV.Core.Notifications;
using MyTV.Core.Utils;
using MyTV.iOS.ViewPresenters;
using MyTVAS;
using UIKit;

namespace MyTV.Apple.ViewPresenters
{
    public class ViewPresenter : MyTVPlayerViewPresenter
    {
        #region Methods

        public override void RegisterAttributeTypes()
        {
            // The base registration runs first, so any presentation attribute types the base class
            // sets up exist before the subscription is made.
            base.RegisterAttributeTypes();

            // The casting subscription is set up only after the ready notification fires. The
            // presenter is passed to the notification wrapped in a WeakReference rather than as a
            // direct reference.
            AppNotifications.AppPresenterReadyNotification.Subscribe(
                async (s, e) =>
                    {
                    // Each value published by IsDeviceCasting overwrites the presenter's flag, so
                    // the flag follows the latest casting state.
                    DeviceStatus.Instance.IsDeviceCasting.Subscribe((x) => this.IsDeviceCasting = x); },
                new WeakReference(this));
        }
        #endregion
    }
}
