/*
 * Shows the view model's menu items in a non-scrolling table, centred vertically on a clear
 * sidebar view, and selects the first item each time the menu opens. LoadView registers one cell
 * reuse identifier per menu item. ViewDidLoad sizes the table so it fits every item exactly,
 * attaches the item source and adds the centering constraints. Both steps read
 * ViewModel.MenuItems, so the view model and its items must be available when the view loads. The
 * height and the registrations are computed once from the item count at that moment.
 */
using MelviTra.Contracts.Core.Components;
using CoreGraphics;
using Foundation;
using MyTV.Apple.Renderers;
using MyTV.Apple.Shared.Views.Menu;
using MyTV.Core.ViewModels;
using MyTV.iOS.Extensions;
using MyTV.iOS.Views.Sidebar;
using MvvmCross.Platforms.Ios.Binding;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using System.Runtime.CompilerServices;
using UIKit;

namespace MyTV.iOS.Views.Menu
{
    public class MenuViewController : BaseSidebarViewController<MenuViewModel>
    {
        private UITableView tableView;
        /// <summary>
        /// Height constraint created once in ViewDidLoad from the item count; with scrolling off,
        /// this height is all the table can show.
        /// </summary>
        private NSLayoutConstraint tableViewHeightAnchor;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LoadView()
        {
            this.SetupManualLayout();

            this.View = new UIView();
            this.View.BackgroundColor = UIColor.Clear;

            this.tableView = this.View.AddSubview<UITableView>(subview =>
            {
                subview.BackgroundColor = UIColor.Clear;
                // Off because the table is positioned only by the explicit anchors added in
                // ViewDidLoad and SetupConstraints.
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                // Scrolling is disabled because the height constraint gives every row room, so the
                // rows never need to scroll.
                subview.ScrollEnabled = false;

                // Registers the same nib under one identifier per index, for example
                // MenuItemTableViewCell0, MenuItemTableViewCell1 and MenuItemTableViewCell2 for
                // three items.
                for (int i = 0; i < ViewModel.MenuItems.Count; i++)
                    subview.RegisterNibForCellReuse(MenuItemTableViewCell.Nib, $"{nameof(MenuItemTableViewCell)}{i}");

            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Setup TableView datasource
            int numberOfMenuItems = ViewModel.MenuItems.Count;
            
            // Set visible height of tableview
            tableViewHeightAnchor = tableView.HeightAnchor.ConstraintEqualTo(numberOfMenuItems * Theme.CommonResources.MenuItemHeight);
            // Height is the item count times MenuItemHeight, so 5 items at 60 points give a
            // 300-point table; activating the constraint lets it apply together with the anchors
            // from SetupConstraints.
            tableViewHeightAnchor.Active = true;

            // The source receives the items, this controller and the same count that was used for
            // the height and the cell registrations.
            tableView.Source = new MenuItemTableViewSource(tableView, ViewModel.MenuItems, this, numberOfMenuItems);

            this.SetupConstraints();

            // Setup Bindings
            this.SetupBindings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MenuDidOpen()
        {
            base.MenuDidOpen();
            var menuItems = ViewModel.MenuItems;

            // Runs only when the command exists and CanExecute allows it; menuItems[0] requires at
            // least one item, since indexing an empty list throws.
            if (ViewModel.SelectMenuItemCommand != null && ViewModel.SelectMenuItemCommand.CanExecute())
                ViewModel.SelectMenuItemCommand.Execute(menuItems[0]); // Always select the first item
        }

        #region Constraints

        /// <summary>
        /// Centres the table vertically and stretches it to both edges; together with the height
        /// constraint from ViewDidLoad, this fixes the table's frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupConstraints()
        {
            // TableView
            View.AddConstraints(new[]
            {
                tableView.CenterYAnchor.ConstraintEqualTo(this.View.CenterYAnchor),
                tableView.LeadingAnchor.ConstraintEqualTo(this.View.LeadingAnchor),
                tableView.TrailingAnchor.ConstraintEqualTo(this.View.TrailingAnchor)
            });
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
