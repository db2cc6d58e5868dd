/*
 * Keeps the tab bar of the recents tab container opaque once its view has loaded, so content is
 * laid out below it rather than showing through.
 */
namespace MyTV.iOS.Views.Recents
{
    using CoreGraphics;
    using Foundation;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Core.ViewModels;
    using UIKit;

    public class RecentsTabViewController : MvxTabBarViewController<RecentsTabViewModel>
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            this.TabBar.Translucent = false;
        }
    }
}
