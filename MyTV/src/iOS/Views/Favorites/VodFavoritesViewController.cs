/*
 * Presents favourite VOD items as a collection view that is the tab's root view. The view model
 * supplies the items, the title, the editing state and the delete command, and tapping an item
 * runs NextWindowCommand. The only navigation button starts editing. The empty state is handled by
 * showing the loading layout instead of the hidden collection view. On each size change, the item
 * size is recalculated for three columns of 16:9 posters with room for three text lines. Both the
 * layout and the collection view come from LoadView, which must run first.
 */
using CoreGraphics;
using UIKit;
using MelviTra.Components.Apple.CollectionView;
using MelviTra.Components.Apple.CollectionView.Sources;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.ViewModels;
using MyTV.Core.ViewModels;
using MyTV.Apple.Views.Channels;

namespace MyTV.iOS.Views.Favorites
{
    [MvxTabPresentation(WrapInNavigationController = false)]
    public class VodFavoritesViewController : MvxViewController<VodFavoritesViewModel>, IMvxTabBarItemViewController
    {
        private UICollectionView collectionView;
        private LoadableEntityCollectionViewSource collectionViewSource;
        private VodChannelCollectionVerticalLayout collectionViewLayout;

        public string TabName => "VOD_FAVS";
        public string TabIconName => "TabFilm";
        public string TabSelectedIconName => "TabFilmSelected";

        #region Life cycle

        public override void LoadView()
        {
            base.LoadView();
            // The layout is stored so ViewWillTransitionToSize can resize items for the new width
            // later.
            collectionView = new UICollectionView(CGRect.Empty, collectionViewLayout = new VodChannelCollectionVerticalLayout());
            View = collectionView;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            SetupBindings();
            SetupConstraints();

            collectionView.BackgroundColor = Theme.PrimaryBackgroundColor;
            NavigationItem.RightBarButtonItems = new[]
            {
                new UIBarButtonItem(UIBarButtonSystemItem.Edit)
                {
                    TintColor = Theme.PrimaryForegroundColor
                }.Tap(((sender, args) =>
                {
                    // This button starts editing only; nothing in this controller ends it.
                    ViewModel.StartEditingCommand.Execute();
                }))
            };
        }

        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);
            // Three columns are set on every transition, in both portrait and landscape.
            collectionViewLayout.NumberOfPortraitColumns = 3;

            // Column width is the target width minus both section insets and one spacing per
            // column, divided by three. For example, 1024 with insets 16 and 16 and spacing 8
            // gives (1024 - 32 - 24) / 3 ≈ 322.7.
            double maxColumnWidth = (toSize.Width - (double)(collectionViewLayout.SectionInset.Right + collectionViewLayout.SectionInset.Left) -
                                     collectionViewLayout.NumberOfPortraitColumns * collectionViewLayout.SectionInsetSpace) / collectionViewLayout.NumberOfPortraitColumns;

            // Item height adds three name-font lines to a 16:9 image; a 322.7 point width gives a
            // 181.5 point image plus those lines.
            collectionViewLayout.ItemSize = new CGSize(maxColumnWidth, (maxColumnWidth * 9 / 16) + (collectionViewLayout.ProgrammeNameFont.LineHeight * 3));
        }
        #endregion

        #region Setup
        private void SetupBindings()
        {
            var set = this.CreateBindingSet<VodFavoritesViewController, VodFavoritesViewModel>();

            collectionViewSource = new LoadableEntityCollectionViewSource(collectionView, VodChannelCollectionViewCell.Key);
            collectionViewSource.AddTabBarVerticalSpace();
            set.Bind(collectionViewSource).To(vm => vm.Favorites);
            // A selection change runs NextWindowCommand, which receives the selected item.
            set.Bind(collectionViewSource).For(s => s.SelectionChangedCommand).To(vm => vm.NextWindowCommand);

            // The list and the tagged loading layout take opposite hidden states, so exactly one
            // is visible.
            set.Bind(collectionView).For(tv => tv.Hidden).To(vm => vm.LoadingViewModel.HasItems).WithConversion<InvertedBoolConverter>();
            set.Bind(this.View.WithTag(LoadableViewModel.LoadingLayoutTagId)).For(lo => lo.Hidden).To(vm => vm.LoadingViewModel.HasItems);

            set.Bind(NavigationItem).For(nav => nav.Title).To(vm => vm.Name);
            // Delete handling and the editing flag are driven by the view model through the
            // source.
            set.Bind(collectionViewSource).For(vm => vm.DeleteCommand).To(vm => vm.DeleteCommand);
            set.Bind(collectionViewSource).For(vm => vm.IsEditing).To(vm => vm.IsEditing);
            set.Apply();
        }
        private void SetupConstraints()
        {
            // Without a collection view from LoadView, no constraints are added.
            if (collectionView == null) return;

            this.View.WithSameCenterX(collectionView);
            this.View.WithSameCenterY(collectionView);
            this.View.WithSameWidth(collectionView);
            this.View.WithSameHeight(collectionView);
        }
        #endregion
    }
}
