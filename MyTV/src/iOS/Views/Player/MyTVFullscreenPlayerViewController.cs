/*
 * iOS fullscreen player controller. It closes the generic player controller over
 * MyTVFullscreenPlayerViewModel and asks MvvmCross to present it modally in full-screen style.
 */
namespace MyTV.iOS.Views.Player
{
    using MelviTra.Player.Apple.ViewControllers;

    using Google.Cast;

    using GoogleCast;

    using MvvmCross.Commands;
    using MvvmCross.Navigation.EventArguments;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;

    using MyTV.Apple.ViewControllers.Player;
    using MyTV.Apple.Views.Player;
    using MyTV.Backend.Enums;
    using MyTV.Core.Decorators;
    using MyTV.Core.Decorators.Channels;
    using MyTV.Core.ViewModels;
    using MyTV.Core.ViewModels.Adults;
    using MyTV.Core.ViewModels.Downloads;

    using UIKit;

    # region Fullscreen

    /// <summary>
    /// FullScreen makes the modal presentation cover the whole screen rather than use the system's
    /// default modal style.
    /// </summary>
    [MvxModalPresentation(ModalPresentationStyle = UIModalPresentationStyle.FullScreen)]
    public class MyTVFullscreenPlayerViewController : MyTVFullscreenPlayerViewController<MyTVFullscreenPlayerViewModel>
    {
        /// <summary>
        /// A public parameterless constructor lets the controller be created without arguments.
        /// </summary>
        public MyTVFullscreenPlayerViewController()
        {
        }
    }

    #endregion
}
