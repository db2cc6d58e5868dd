/*
 * Hosts the favourites tabs and, after loading, sets the tint of every view contained in this
 * controller to the theme's primary foreground colour through the appearance proxy.
 */
using CoreGraphics;
using UIKit;
using MelviTra.Components.Apple.CollectionView;
using MelviTra.Components.Apple.CollectionView.Sources;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MyTV.Core.ViewModels;

namespace MyTV.iOS.Views.Favorites
{
    public class FavoritesTabViewController : MvxTabBarViewController<FavoritesTabViewModel>
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            UIView.AppearanceWhenContainedIn(typeof(FavoritesTabViewController)).TintColor = Theme.PrimaryForegroundColor;
        }
    }
}
