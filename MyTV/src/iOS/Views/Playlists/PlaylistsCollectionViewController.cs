using MelviTra.Components.Apple.CollectionView.Sources;
using MelviTra.Contracts.Core.Components;
using CoreGraphics;
using MyTV.Apple.Renderers;
using MyTV.Apple.Views.Playlists;
using MyTV.Core.Contracts;
using MyTV.Core.ViewModels;
using MyTV.iOS.Extensions;
using MyTV.iOS.Styles;
using MvvmCross;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using System;
using System.Runtime.CompilerServices;
using UIKit;

namespace MyTV.iOS.Views.Playlists
{
    public partial class PlaylistsCollectionViewController : MvxViewController
    {
        // UI
        private PlaylistCollectionVerticalLayout collectionViewLayout;
        /// <summary>
        /// No source field is kept; the collection view owns the source created in LoadView.
        /// </summary>
        private UICollectionView collectionView;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LoadView()
        {
            this.View = new UIView { BackgroundColor = ThemeFactory.DefaultTheme.BackgroundColorPrimary };

            this.collectionView = this.View.AddSubview<UICollectionView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                // collectionView is not yet assigned inside this lambda, so the source is given
                // the subview parameter.
                subview.Source = new PlaylistCollectionViewSource(collectionView: subview);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            this.Title = this.Theme.CommonResources.TabTitleMyPlaylists;

            // The layout is kept in a field so ViewWillTransitionToSize can invalidate it on
            // rotation.
            this.collectionViewLayout = new PlaylistCollectionVerticalLayout(collectionView);
            this.collectionView.CollectionViewLayout = collectionViewLayout;

            // Setup Bindings
            this.SetupBindings();
        }

        /// <summary>
        /// This runs on every appearance, so ShouldRequestReviewAsync decides each time whether a
        /// prompt is shown. Being async void, it returns nothing a caller can await or catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async void ViewDidAppear(bool animated)
        {
            // /!\ Good practice : call base.ViewDidAppear /!\
            base.ViewDidAppear(animated);

            // Initialize IRateReviewer
            var rateReviewer = Mvx.IoCProvider.Resolve<IRateReviewer>();

            // Request Review
            if (await rateReviewer.ShouldShowAsync())
                await rateReviewer.ShowAsync();
        }

        /// <summary>
        /// collectionViewLayout is set only in ViewDidLoad, so this assumes the view has loaded
        /// before any size change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            /*
             * Use callback to regenerate cell dimensions if you're using a waterfall layout
             * On iPad, this is especially important as device rotation will affect cell sizes
             * View controller rotation event is the best place to do this task.
             * 
             */

            //do NOT call base. it's a bug.

            // Regenerate CollectionView Cell Dimensions
            this.collectionViewLayout.InvalidateLayout();
        }

        #region Constraints

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupConstraints()
        {
        }

        #endregion

        #region Bindings

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupBindings()
        {
        }

        #endregion
    }
}
