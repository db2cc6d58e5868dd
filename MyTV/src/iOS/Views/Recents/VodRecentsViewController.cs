/*
 * Shows recent on-demand items as a collection inside a tab. It follows the same build-then-bind
 * order as the live recents page: LoadView creates the layout, collection view and refresh
 * control, and ViewDidLoad adds the constraints and bindings. Rotation changes the layout's column
 * setting through ViewWillTransitionToSize, which depends on the layout field created in LoadView.
 * The tab name and icons are read from the view model's Title.
 */
namespace MyTV.iOS.Views.Recents
{
    using MelviTra.Components.iOS.Controllers;
    using MelviTra.Components.Apple.CollectionView.Sources;
    using MelviTra.Contracts.Apple;
    using CoreGraphics;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Apple.Views.Channels;
    using MyTV.Core.ViewModels;
    using UIKit;

    /// <summary>
    /// Hosted directly as a tab without a navigation controller. The tab name and both icons come
    /// from the view model's Title.
    /// </summary>
    [MvxTabPresentation(WrapInNavigationController = false)]
    public class VodRecentsViewController : MvxViewController<VodRecentsViewModel>, IMvxTabBarItemViewController
    {
        private UICollectionView collectionView;

        private LoadableEntityCollectionViewSource collectionViewSource;

        /// <summary>
        /// Kept as a field so that ViewWillTransitionToSize can change NumberOfColumns on the same
        /// layout object the collection view was constructed with.
        /// </summary>
        private VodChannelCollectionVerticalLayout collectionViewLayout;

        public string TabName
        {
            get
            {
                return this.ViewModel.Title.Name;
            }
        }

        public string TabIconName
        {
            get
            {
                return this.ViewModel.Title.IconName;
            }
        }

        public string TabSelectedIconName
        {
            get
            {
                return this.ViewModel.Title.SelectedIconName;
            }
        }

        public override void LoadView()
        {
            base.LoadView();

            this.View.BackgroundColor = this.Theme().ColorBackground;

            // Starts with 0 columns. Only ViewWillTransitionToSize changes it, so the starting
            // value holds until the first rotation.
            this.collectionViewLayout = new VodChannelCollectionVerticalLayout(0);
            // The layout is passed in at construction. Later NumberOfColumns changes act on this
            // same instance, with no new layout assigned.
            this.collectionView = new UICollectionView(CGRect.Empty, this.collectionViewLayout);
            this.collectionView.TranslatesAutoresizingMaskIntoConstraints = false;
            this.collectionView.BackgroundColor = this.Theme().ColorBackground;
            this.collectionView.AccessibilityIdentifier = "VodRecentsView_CollectionView";
            this.collectionView.AllowsMultipleSelection = false;
            // Creates the refresh control that SetupBindings binds. It must run before
            // SetupBindings.
            this.collectionView.BindRefreshControl();
            // This page registers the recommendation cell, while the two search pages register
            // VodChannelCollectionViewCell. Header and footer both use EntityCollectionHeaderView,
            // under the two keys from InternalCollectionViewSource.
            this.collectionView.RegisterNibForCell(VodRecommendationCollectionViewCell.Nib, VodRecommendationCollectionViewCell.Key);
            this.collectionView.RegisterClassForSupplementaryView(typeof(EntityCollectionHeaderView), UICollectionElementKindSection.Header, InternalCollectionViewSource.HeaderKey);
            this.collectionView.RegisterClassForSupplementaryView(typeof(EntityCollectionHeaderView), UICollectionElementKindSection.Footer, InternalCollectionViewSource.FooterKey);
            this.View.AddSubview(this.collectionView);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            this.SetupConstraints();
            this.SetupBindings();
        }

        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);

            // Portrait (width < height) sets 0 and landscape sets 1. For example, 375×667 gives 0
            // and 667×375 gives 1.
            this.collectionViewLayout.NumberOfColumns = toSize.Width < toSize.Height ? 0 : 1;
        }


        private void SetupBindings()
        {
            var set = this.CreateBindingSet();

            // ChannelDecorators supplies the items. The "ViewModel" binding hands the view model
            // itself to the collection view.
            set.Bind(this.collectionView).For(ios => ios.BindEntities()).To(vm => vm.ChannelDecorators);
            set.Bind(this.collectionView).For("ViewModel").To(vm => vm);
            // Pull-to-refresh runs RefreshCommand. The "Busy" binding keeps the spinner in step
            // with the result's loading state.
            set.Bind(this.collectionView.RefreshControl).To(vm => vm.RefreshCommand);
            // The refresh control's background follows the theme colour through the view model.
            // The view and collection backgrounds set in LoadView are read once and not updated
            // afterwards.
            set.Bind(this.collectionView.RefreshControl).For(control => control.BackgroundColor).To(vm => vm.Theme.ColorBackground);
            set.Bind(this.collectionView.RefreshControl).For("Busy").To(vm => vm.IsLoading);

            set.Apply();
        }

        private void SetupConstraints()
        {
            // The top edge is flush with the view. The sides are inset by LevelThin and the bottom
            // by LevelXThick. For example, with LevelThin 8 the collection is 16 points narrower
            // than the view.
            this.View.AddConstraints(new[]
            {
                this.collectionView.AtTopOf(this.View),
                this.collectionView.AtLeadingOf(this.View, this.Theme().LevelThin),
                this.collectionView.AtTrailingOf(this.View, this.Theme().LevelThin),
                this.collectionView.AtBottomOf(this.View, this.Theme().LevelXThick)
            });
        }
    }
}
