/*
 * Landing screen, which MvvmCross installs as the window's root view controller; its view-loading
 * overrides only call through to the base controller.
 */
using MyTV.Apple.Extensions;
using MyTV.Core.ViewModels;
using Foundation;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.ViewModels;
using UIKit;

namespace MyTV.Apple.Views.Landing
{
    [MvxRootPresentation]
    public class LandingViewController
        : MvxViewController<LandingViewModel>
    {
        private UIActivityIndicatorView activityIndicatorView;

        public override void LoadView()
        {
            base.LoadView();
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }
    }
}
