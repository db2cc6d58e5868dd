/*
 * Search screen controller that adds a hidden playlist chooser under the navigation bar, toggled
 * from the top-left bar button. It binds the search bar and that button to SearchParentViewModel.
 * LoadView builds everything in order once the base view exists. It then advances the card
 * repository and announces its items through the UI card controller's LayoutLoadedEvent.
 */
using System;
using MelviTra.Components.Apple.CollectionView.Cells;
using MelviTra.Components.Apple.CollectionView.Layouts;
using MelviTra.Components.Apple.Views;
using MelviTra.Components.ViewModels;
using MelviTra.Contracts.Core;
using MelviTra.ServiceModel.Core.Behaviours;
using MelviTra.ServiceModel.Core.Decorators;
using MelviTra.ServiceModel.Core.Diffable;
using CoreGraphics;
using Foundation;
using MyTV.Core;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using MyTV.iOS.Services.Navigation;
using MyTV.RealtimeService;
using MyTV.ServiceModel;
using UIKit;
using MelviTra.Player.iOS.Player.Views;
using MelviTra.Player.iOS.ViewModels;
using MyTV.iOS.Views.Settings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.DataModel.UICardEntities;

namespace MyTV.iOS.Views.Search
{
    public class SearchParentViewController : BaseSearchBarViewController<SearchParentViewModel>
    {
        public override void LoadView()
        {
            base.LoadView();
            
            // Must run after base.LoadView because it reads View and NavigationController. The
            // controller has to be in a navigation stack by then, or the navigation bar lookup
            // fails.
            SetupPlaylistChooserView();

            SetupOpenPlaylistChooserView();

            // Changing the scope only dismisses the keyboard here. The selected index itself
            // reaches the view model through the binding.
            SearchBar.SelectedScopeButtonIndexChanged += (sender, args) => SelectedScopeButtonIndexChanged(args.SelectedScope);
            
            SetupBindings();

            SetupConstraints();
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
        }

        protected override void SearchButtonClicked(UISearchBar searchBar)
        {
            base.SearchButtonClicked(searchBar);
        }
        
        private void SetupPlaylistChooserView()
        {
            var vm = new PlaylistViewModel(App.PlaylistModel);
            // Tag 1001 is how TogglePlaylistChooserVisibility finds this view again later.
            var view = new PlaylistView
            {
                BackgroundColor = View.BackgroundColor,
                Tag = 1001
            };
            view.BindingContext = new MvxBindingContext(vm);

            var viewHeight = 500;
            // The chooser sits directly below the navigation bar, full width and 500 points tall.
            // For example, a 44-point bar on a 375-point view gives the frame (0, 44, 375, 500).
            view.Frame = new CGRect(0, NavigationController.NavigationBar.Bounds.Height, View.Bounds.Width, viewHeight);
            view.Hidden = true;
            
            View.Add(view);
        }

        private void SelectedScopeButtonIndexChanged(nint selectedScope)
        {
            View.EndEditing(true);
        }

        private void TogglePlaylistChooserVisibility()
        {
            // If no view has tag 1001, or that view is not a PlaylistView, the tap does nothing.
            if (View.ViewWithTag(1001) is PlaylistView view)
            {
                view.Hidden = !view.Hidden;
            }
        }
        
        private void SetupBindings()
        {
            var binder = this.CreateBindingSet<SearchParentViewController, SearchParentViewModel>();
            binder.Bind(SearchBar).For(v => v.Text).To(vm => vm.SearchTerm);
            binder.Bind(SearchBar).For(v => v.ScopeButtonTitles).To(vm => vm.SearchScopeTitles);
            // The view model's int index is converted to nint for UISearchBar.
            binder.Bind(SearchBar).For(v => v.SelectedScopeButtonIndex).WithConversion(new TypeSafeValueConverter<int, nint>(index => (nint)index)).To(vm => vm.SelectedIndex);
            binder.Bind(this).For(v => v.CollectionViewSource).To(vm => vm.CollectionViewSource);
            // The bar button's title shows the current root playlist's TechnicalName.
            binder.Bind(TopLeftBarButtonItem).For(v => v.Title).To(vm => vm.CurrentRootPlaylistModel.TechnicalName);
            binder.Apply();
        }

        private void SetupOpenPlaylistChooserView()
        {
            TopLeftBarButtonItem.Clicked += (s, args) =>
            {
                View.EndEditing(true);
                TogglePlaylistChooserVisibility();
            };
        }

        private void SetupConstraints()
        {
            // Despite its name, this sets no constraints. It loads the next batch of cards and
            // raises LayoutLoadedEvent with the repository's items.
            ViewModel.CardRepository.Next();
            ViewModel.UICardController.LayoutLoadedEvent.RaiseAsync(ViewModel.CardRepository.Items);
        }
    }
}
