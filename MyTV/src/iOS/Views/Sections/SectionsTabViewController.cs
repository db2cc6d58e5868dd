/*
 * Styles the sections tab container once its view loads: the tab bar is left translucent and
 * unselected tab items are tinted gray.
 */
namespace MyTV.iOS.Views.Sections
{
    using CoreGraphics;
    using Foundation;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Core.ViewModels;
    using UIKit;

    public class SectionsTabViewController : MvxTabBarViewController<SectionsTabViewModel>
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            this.TabBar.Translucent = true;
            this.TabBar.UnselectedItemTintColor = UIColor.Gray;
        }
    }
}
