/*
 * Shows live favorites as a pull-to-refresh table of 80-point rows, and registers the controller
 * as a tab with heart icons. LoadView builds the root view and the table, then creates the table
 * source and ties it to the controller's appearing and disappearing events. ViewDidLoad sets the
 * title and only then assigns that source to the table. So the source exists from LoadView onward
 * but feeds the table only after ViewDidLoad.
 */
using System.Runtime.CompilerServices;
using MyTV.Apple.Renderers;
using MyTV.Apple.Shared.Converters;
using MyTV.Core.ViewModels;
using MyTV.iOS.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MelviTra.Components.Apple.TableView.Sources;
using UIKit;
using MyTV.Core.Contracts;
using MyTV.Apple.Extensions;
using MelviTra.Contracts.Core.Components;

namespace MyTV.iOS.Views.Favorites
{
    [MvxTabPresentation(WrapInNavigationController = false)]
    public partial class LiveFavoritesViewController : MvxViewController<LiveFavoritesViewModel>, IMvxTabBarItemViewController
    {
        // UI
        private UITableView tableView;

        /// <summary>
        /// Created inside LoadView with a LiveChannelRenderer and kept here so ViewDidLoad can hand
        /// it to the table once the view exists.
        /// </summary>
        private LoadableEntityTableViewSource tableViewSource;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LoadView()
        {
            this.SetupManualLayout();

            this.View = new UIView { BackgroundColor = Theme.BackgroundColorPrimary }; // Main container
            // AddSubview builds the table, runs the lambda on it to configure it, and returns it,
            // which is how this field receives the configured table.
            tableView = this.View.AddSubview<UITableView>(subview =>
            {
                subview.RowHeight = 80;
                // The source is given the lambda's subview, not the tableView field, because the
                // field is only assigned after AddSubview returns.
                tableViewSource = new LiveFavoritesTableViewSource(tableView: subview, renderer: new LiveChannelRenderer())
                {
                    IsRefreshControlEnabled = true
                };
                // Connects the source to the controller's appearing and disappearing events so it
                // follows the view's lifecycle.
                tableViewSource.RegisterREs(viewAppearing: ViewAppearing, viewDissapearing: ViewDisappearing);

            }, caller: this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Setup UI
            this.Title = Theme.CommonResources.TabTitleFavorites;

            // Setup TableView datasource
            tableView.Source = tableViewSource;

            // Setup Bindings
            this.SetupBindings();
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
        /// Tab label reuses the resource that ViewDidLoad uses for Title, so the tab text and the
        /// screen title always match.
        /// </summary>
        public string TabName => Theme.CommonResources.TabTitleFavorites;

        /// <summary>
        /// Icon image name for the tab in its normal state; TabSelectedIconName gives the filled
        /// variant for the selected state.
        /// </summary>
        public string TabIconName => "heart";

        public string TabSelectedIconName => "heart_filled";

        #endregion//MvxTabBarItemViewController
    }
}
