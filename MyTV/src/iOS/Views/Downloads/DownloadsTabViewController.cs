/*
 * Hosts the download tabs and, once loaded, sets the tint of all views inside this controller to
 * the theme's primary foreground colour.
 */
using UIKit;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MyTV.Core.ViewModels;

namespace MyTV.iOS.Views.Downloads
{
    public class DownloadsTabViewController : MvxTabBarViewController<DownloadsTabViewModel>
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            UIView.AppearanceWhenContainedIn(typeof(DownloadsTabViewController)).TintColor = Theme.PrimaryForegroundColor;
        }
    }
}
