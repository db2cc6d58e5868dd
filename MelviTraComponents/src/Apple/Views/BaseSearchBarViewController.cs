/*
 * Base view controller that puts a UISearchController into a navigation item supplied by the
 * subclass and turns the search bar's button taps into overridable hooks. The controller is built
 * in ViewDidLoad before the base runs. Its search and cancel events go through private handlers
 * that cast the sender to UISearchBar. Two virtual flags decide whether bars hide while scrolling
 * and during search presentation.
 */
using System;
using System.Runtime.CompilerServices;
using CoreGraphics;
using Foundation;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.ViewModels;
using UIKit;

namespace MelviTra.Components.Apple.Views
{
    public abstract class BaseSearchBarViewController<TModel> : MvxViewController<TModel>
        where TModel : MvxViewModel
    {
        #region Fields

        /// <summary>
        /// Created anew by each SetupSearchController call and null until ViewDidLoad.
        /// </summary>
        protected UISearchController SearchController;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSearchBarViewController()
        {
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            // Runs before base.ViewDidLoad, so the search controller is already attached when the
            // MvvmCross base logic runs.
            this.SetupSearchController();

            base.ViewDidLoad();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetupSearchController()
        {
            // A null results controller means search results are shown in this controller's own
            // view.
            this.SearchController = new UISearchController(searchResultsController: null);
            this.SearchController.SearchBar.SearchButtonClicked += this.HandleSearchButtonClicked;
            this.SearchController.SearchBar.CancelButtonClicked += this.HandleCancelButtonClicked;
            this.SearchController.HidesNavigationBarDuringPresentation = this.HidesNavigationBarDuringSearchControllerPresentation;
            this.SearchController.DimsBackgroundDuringPresentation = false;

            // When this is true, NavigationController is dereferenced here, so the controller must
            // already be inside a navigation controller at ViewDidLoad.
            if (this.HidesSearchBarWhenScrolling)
            {
                this.GetNavigationItem().HidesSearchBarWhenScrolling = true;
                this.NavigationController.HidesBarsOnSwipe = true;
                this.NavigationController.HidesBarsOnTap = true;
                this.NavigationController.HidesBarsWhenKeyboardAppears = true;
            }

            // GetNavigationItem may be called twice in this method, so it has to return the same
            // item each time for both settings to land on one item.
            this.GetNavigationItem().SearchController = this.SearchController;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected abstract UINavigationItem GetNavigationItem();

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SearchButtonClicked(UISearchBar searchBar)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SearchCancelButtonClicked(UISearchBar searchBar)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleSearchButtonClicked(object sender, EventArgs args)
        {
            // The cast holds because the only subscription is on SearchController.SearchBar, which
            // is the sender.
            this.SearchButtonClicked((UISearchBar)sender);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleCancelButtonClicked(object sender, EventArgs args)
        {
            this.SearchCancelButtonClicked((UISearchBar)sender);
        }

        #endregion

        #region Properties

        protected virtual bool HidesSearchBarWhenScrolling => false;

        protected virtual bool HidesNavigationBarDuringSearchControllerPresentation => false;

        #endregion
    }
}
