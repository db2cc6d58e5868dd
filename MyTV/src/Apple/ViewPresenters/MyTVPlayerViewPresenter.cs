/*
 * Declares the player-specific presenter layer that sits between the sidebar presenter and the
 * app's concrete presenter. It only adds a static ShowPlayer hook, which takes a mini player view
 * and an optional player info decorator.
 */
using MelviTra.Player.Apple.ViewControllers;
using MelviTra.Player.Notifications;
using MvvmCross;
using MvvmCross.Platforms.Ios.Presenters;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MyTV.Apple.Shared.Views.Player;
using MyTV.Apple.ViewControllers.Player;
using MyTV.Apple.Views.Player;
using MyTV.Core.Decorators;
using MyTV.Core.Extensions;
using MyTV.Core.Notifications;
using MyTV.Core.Utils;
using MyTV.iOS.ViewPresenters;
using UIKit;

namespace MyTV.Apple.ViewPresenters
{
    public class MyTVPlayerViewPresenter : SidebarPresenter
    {
        #region Methods
        /// <summary>
        /// The decorator defaults to null, so callers can pass only the mini player view.
        /// </summary>
        protected static void ShowPlayer(MyTVMiniPlayerView miniPlayerView, PlayerInfoDecorator playerInfoDecorator = null)
        {
        }
        #endregion
    }
}
