/*
 * Lists favourite TV series in a collection view that fills the tab. The view model supplies the
 * items, the title, the editing state and the delete command. Selecting an item runs
 * NextWindowCommand. The Edit button only starts editing. The collection view and the loading
 * layout are bound to opposite hidden states, so only one of them shows. On each size transition,
 * the layout is recomputed for three columns of 16:9 images with three lines of name text beneath.
 * LoadView must run before the other methods, because it creates both the collection view and the
 * layout they use.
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
    public class TvSerieFavoritesViewController : MvxViewController<TvSerieFavoritesViewModel>, IMvxTabBarItemViewController
    {
        private UICollectionView collectionView;
        private LoadableEntityCollectionViewSource collectionViewSource;
        private VodChannelCollectionVerticalLayout collectionViewLayout;

        public string TabName => "TV_SERIE_FAVS";
        public string TabIconName => "TabTvSerie";
        public string TabSelectedIconName => "TabTvSerieSelected";

        #region Life cycle

        public override void LoadView()
        {
            base.LoadView();
            // The layout is kept in a field because ViewWillTransitionToSize changes its columns
            // and item size later.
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
                    // The Edit button has no matching stop button here; leaving edit mode is up to
                    // the view model.
                    ViewModel.StartEditingCommand.Execute();
                }))
            };
        }

        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);
            // The count is forced to 3 on every transition, whatever the new orientation.
            collectionViewLayout.NumberOfPortraitColumns = 3;

            // Item width is the new width minus the side insets and one spacing per column,
            // divided by the column count. For example, width 768 with insets 10 and 10 and
            // spacing 10 gives (768 - 20 - 30) / 3 ≈ 239.3.
            double maxColumnWidth = (toSize.Width - (double)(collectionViewLayout.SectionInset.Right + collectionViewLayout.SectionInset.Left) -
                                     collectionViewLayout.NumberOfPortraitColumns * collectionViewLayout.SectionInsetSpace) / collectionViewLayout.NumberOfPortraitColumns;

            // Height is the 16:9 image height plus three lines of the name font; for a width of
            // 239.3, that is 134.6 points plus three line heights.
            collectionViewLayout.ItemSize = new CGSize(maxColumnWidth, (maxColumnWidth * 9 / 16) + (collectionViewLayout.ProgrammeNameFont.LineHeight * 3));
        }
        #endregion

        #region Setup
        private void SetupBindings()
        {
            var set = this.CreateBindingSet<TvSerieFavoritesViewController, TvSerieFavoritesViewModel>();

            collectionViewSource = new LoadableEntityCollectionViewSource(collectionView, VodChannelCollectionViewCell.Key);
            collectionViewSource.AddTabBarVerticalSpace();
            set.Bind(collectionViewSource).To(vm => vm.Favorites);
            // Selecting an item runs NextWindowCommand through the source's
            // SelectionChangedCommand.
            set.Bind(collectionViewSource).For(s => s.SelectionChangedCommand).To(vm => vm.NextWindowCommand);

            // The collection view is hidden when there are no items, and the loading layout is
            // hidden when there are.
            set.Bind(collectionView).For(tv => tv.Hidden).To(vm => vm.LoadingViewModel.HasItems).WithConversion<InvertedBoolConverter>();
            set.Bind(this.View.WithTag(LoadableViewModel.LoadingLayoutTagId)).For(lo => lo.Hidden).To(vm => vm.LoadingViewModel.HasItems);

            set.Bind(NavigationItem).For(nav => nav.Title).To(vm => vm.Name);
            // The delete command and editing state both come from the view model, so the source
            // shows delete controls only while IsEditing is true.
            set.Bind(collectionViewSource).For(vm => vm.DeleteCommand).To(vm => vm.DeleteCommand);
            set.Bind(collectionViewSource).For(vm => vm.IsEditing).To(vm => vm.IsEditing);
            set.Apply();
        }
        private void SetupConstraints()
        {
            // The guard stops constraints being built when LoadView has not created the collection
            // view.
            if (collectionView == null) return;

            this.View.WithSameCenterX(collectionView);
            this.View.WithSameCenterY(collectionView);
            this.View.WithSameWidth(collectionView);
            this.View.WithSameHeight(collectionView);
        }
        #endregion
    }
}
