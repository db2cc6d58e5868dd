/*
 * Shows video-on-demand search results in a non-scrolling collection view whose layout changes
 * with the screen's shape. LoadView creates the layout, the collection view and its cell, header
 * and footer registrations; ViewDidLoad then pins the view and binds its entities to the view
 * model's channel decorators. ViewWillTransitionToSize updates the layout's column setting
 * whenever the size changes.
 */
namespace MyTV.iOS.Views.Search
{
    using MelviTra.Components.iOS.Controllers;
    using MelviTra.Components.Apple.CollectionView.Sources;
    using MelviTra.Contracts.Apple;
    using CoreGraphics;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Apple.Views.Channels;
    using MyTV.Core.ViewModels;
    using UIKit;

    public class VodSearchViewController : MvxViewController<VodSearchViewModel>, IChildViewController
    {
        private UICollectionView collectionView;
        private NSLayoutConstraint viewHeightConstraint;
        /// <summary>
        /// Kept as a field so ViewWillTransitionToSize can change its column setting after
        /// creation.
        /// </summary>
        private VodChannelCollectionVerticalLayout collectionViewLayout;

        public override void LoadView()
        {
            base.LoadView();

            this.View.BackgroundColor = this.Theme().ColorBackground;

            // Starts at 0, the same value ViewWillTransitionToSize picks for a size narrower than
            // it is tall.
            this.collectionViewLayout = new VodChannelCollectionVerticalLayout(0);
            this.collectionView = new UICollectionView(CGRect.Empty, this.collectionViewLayout);
            this.collectionView.TranslatesAutoresizingMaskIntoConstraints = false;
            this.collectionView.BackgroundColor = this.Theme().ColorBackground;
            this.collectionView.AccessibilityIdentifier = "VodSearchView_CollectionView";
            this.collectionView.AllowsMultipleSelection = false;
            // Scrolling and the vertical indicator are both turned off.
            this.collectionView.ScrollEnabled = false;
            this.collectionView.ShowsVerticalScrollIndicator = false;
            this.collectionView.RegisterNibForCell(VodChannelCollectionViewCell.Nib, VodChannelCollectionViewCell.Key);
            // Headers and footers share one view class but are registered under separate keys from
            // InternalCollectionViewSource.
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

        public void WillShow()
        {
        }

        public void DidShow()
        {
        }


        private void SetupConstraints()
        {
            // The collection sits flush with the top and is inset by theme levels at the sides and
            // bottom.
            this.View.AddConstraints(new[]
            {
                this.collectionView.AtTopOf(this.View),
                this.collectionView.AtLeadingOf(this.View, this.Theme().LevelThin),
                this.collectionView.AtTrailingOf(this.View, this.Theme().LevelThin),
                this.collectionView.AtBottomOf(this.View, this.Theme().LevelXThick)
            });
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet();

            // Cells come from the view model's ChannelDecorators, and the view model itself is
            // passed to the collection through the ViewModel binding.
            set.Bind(this.collectionView).For(ios => ios.BindEntities()).To(vm => vm.ChannelDecorators);
            set.Bind(this.collectionView).For("ViewModel").To(vm => vm);

            set.Apply();
        }

        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);

            // A size narrower than it is tall, such as 390 by 844, yields 0; a wider one, such as
            // 844 by 390, yields 1.
            this.collectionViewLayout.NumberOfColumns = toSize.Width < toSize.Height ? 0 : 1;
        }
    }
}
