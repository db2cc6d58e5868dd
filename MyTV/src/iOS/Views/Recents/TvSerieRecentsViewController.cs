/*
 * Shows recent TV series as a pull-to-refresh collection with load-more turned on, and registers
 * the controller as a tab with recent icons. LoadView creates the collection view with a refresh
 * control, plus a source with live mode off that is tied to the controller's appearing and
 * disappearing events. ViewDidLoad sets the title, attaches the source and installs a vertical
 * layout built from the collection view, that source and the layout's default spacing and
 * character limits. When the view size changes, the layout is invalidated so cell sizes are
 * computed again.
 */
using MelviTra.Components.Apple.CollectionView.Extensions;
using MelviTra.Components.Apple.CollectionView.Sources;
using MelviTra.Contracts.Core.Components;
using CoreGraphics;
using Foundation;
using MyTV.Apple.Renderers;
using MyTV.Apple.Views.Channels;
using MyTV.Core.ViewModels;
using MyTV.iOS.Extensions;
using MyTV.iOS.Styles;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using System.Runtime.CompilerServices;
using UIKit;

namespace MyTV.iOS.Views.Recents
{
    [MvxTabPresentation(WrapInNavigationController = false)]
    public partial class TvSerieRecentsViewController : MvxViewController<TvSerieRecentsViewModel>, IMvxTabBarItemViewController
    {
        // UI
        private UICollectionView collectionView;
        /// <summary>
        /// Created in LoadView, attached to the collection view in ViewDidLoad, and also passed to
        /// the layout.
        /// </summary>
        private LoadableEntityCollectionViewSource collectionViewSource;
        /// <summary>
        /// Built in ViewDidLoad and invalidated on every size transition.
        /// </summary>
        private VodChannelCollectionVerticalLayout collectionViewLayout;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LoadView()
        {
            this.SetupManualLayout();

            this.View = new UIView { BackgroundColor = ThemeFactory.DefaultTheme.BackgroundColorPrimary };

            this.collectionView = this.View.AddSubview<UICollectionView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                // The refresh control is placed on the view before the source is created with
                // IsRefreshControlEnabled set.
                subview.RefreshControl = new UIRefreshControl();

                // The source is given the lambda's subview, because the collectionView field is
                // assigned only after AddSubview returns.
                collectionViewSource = new TvSerieRecentsCollectionViewSource(collectionView: subview)
                {
                    IsLiveEnabled = false,
                    IsRefreshControlEnabled = true,
                    IsLoadingMoreItemsEnabled = true
                };

                // Connects the source to the controller's appearing and disappearing events.
                collectionViewSource.RegisterREs(viewAppearing: this.ViewAppearing, viewDissapearing: this.ViewDisappearing);
            }, caller: this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Setup UI
            this.Title = this.Theme.CommonResources.TabTitleTvSeries;

            // Setup datasource
            this.collectionView.Source = this.collectionViewSource;

            // The layout receives the source as well as its own default interitem spacing, line
            // spacing and maximum character count for the vertical arrangement.
            this.collectionViewLayout = new VodChannelCollectionVerticalLayout(collectionView, collectionViewSource, VodChannelCollectionVerticalLayout.DefaultMinimumInteritemSpacingForVertical, VodChannelCollectionVerticalLayout.DefaultMinimumLineSpacingForVertical, VodChannelCollectionVerticalLayout.DefaultMaximumCharacterCountForVertical);
            this.collectionView.CollectionViewLayout = this.collectionViewLayout;

            // Setup Bindings
            this.SetupBindings();
        }

        /// <summary>
        /// Base is not called, so the only thing that runs on a size change is the layout
        /// invalidation below.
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

        #region Bindings

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupBindings()
        {
        }

        #endregion

        #region Constraints

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupConstraints()
        {
        }

        #endregion

        #region MvxTabBarItemViewController

        /// <summary>
        /// Uses the same resource as Title, so the tab label and the screen title match.
        /// </summary>
        public string TabName => Theme.CommonResources.TabTitleTvSeries;

        /// <summary>
        /// Icon image names for the tab's normal and selected states.
        /// </summary>
        public string TabIconName => "recent";

        public string TabSelectedIconName => "recent_filled";

        #endregion//MvxTabBarItemViewController
    }
}
