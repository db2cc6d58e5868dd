/*
 * Generic fullscreen player controller that pairs the base player controller with
 * MyTVFullscreenPlayerView for any MyTVFullscreenPlayerViewModel.
 */
namespace MyTV.Apple.Views.Player
{
    using MelviTra.Player.Apple.ViewControllers;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MyTV.Core.ViewModels;

    using UIKit;

    /// <summary>
    /// MvvmCross shows this controller and its subclasses modally.
    /// </summary>
    [MvxModalPresentation]
    public abstract class MyTVFullscreenPlayerViewController<TPlayerViewModel> : FullscreenPlayerViewController<MyTVFullscreenPlayerView, TPlayerViewModel>
        where TPlayerViewModel : MyTVFullscreenPlayerViewModel
    {
        #region Methods

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        #endregion
    }
}
