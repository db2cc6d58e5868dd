/*
 * Shows live recents as a full-screen table inside a tab. LoadView builds the table, creates its
 * refresh control and registers the cell, header and footer types. ViewDidLoad then pins the table
 * to all four edges and binds it to the view model. The bindings feed ChannelDecorators into the
 * table, pass the whole view model to it, and link pull-to-refresh to RefreshCommand and
 * IsLoading. The tab bar reads the name and icons from the view model's Title, so ViewModel must
 * be set before the tab bar asks for them.
 */
namespace MyTV.iOS.Views.Recents
{
    using MelviTra.Components.iOS.Controllers;
    using MelviTra.Components.Apple.TableView.Sources;
    using MelviTra.Contracts.Apple;
    using CoreGraphics;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Core.ViewModels;
    using UIKit;

    /// <summary>
    /// Hosted directly as a tab without a navigation controller. The tab name and both icons come
    /// from the view model's Title.
    /// </summary>
    [MvxTabPresentation(WrapInNavigationController = false)]
    public class LiveRecentsViewController : MvxViewController<LiveRecentsViewModel>, IMvxTabBarItemViewController
    {
        /// <summary>
        /// Created in LoadView. SetupConstraints and SetupBindings both dereference it, so they
        /// rely on LoadView having run first, which UIKit does before ViewDidLoad.
        /// </summary>
        private UITableView tableView;

        private LoadableEntityTableViewSource tableViewSource;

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

            // The empty frame is never used for sizing. With autoresizing translation turned off
            // on the next line, the real size comes only from the edge constraints in
            // SetupConstraints.
            this.tableView = new UITableView(CGRect.Empty, UITableViewStyle.Plain);
            this.tableView.TranslatesAutoresizingMaskIntoConstraints = false;
            this.tableView.BackgroundColor = this.Theme().ColorBackground;
            // Creates the refresh control that SetupBindings binds. It must run in LoadView,
            // before ViewDidLoad calls SetupBindings.
            this.tableView.BindRefreshControl();
            // Cells, section headers and section footers are registered under their Key values, so
            // the table can dequeue each of them by that key.
            this.tableView.RegisterNibForCellReuse(LiveChannelTableViewCell.Nib, LiveChannelTableViewCell.Key);
            this.tableView.RegisterClassForHeaderFooterViewReuse(typeof(DefaultTableViewSectionHeader), DefaultTableViewSectionHeader.Key);
            this.tableView.RegisterClassForHeaderFooterViewReuse(typeof(DefaultTableViewSectionFooter), DefaultTableViewSectionFooter.Key);
            this.View.AddSubview(this.tableView);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            this.SetupConstraints();
            this.SetupBindings();
        }


        private void SetupBindings()
        {
            var set = this.CreateBindingSet();

            // Rows come from ChannelDecorators through the BindEntities target. The next binding
            // passes the whole view model to the table under the "ViewModel" name.
            set.Bind(this.tableView).For(ios => ios.BindEntities()).To(vm => vm.ChannelDecorators);
            set.Bind(this.tableView).For("ViewModel").To(vm => vm);
            // Pull-to-refresh runs RefreshCommand. The "Busy" binding keeps the spinner in step
            // with the result's loading state.
            set.Bind(this.tableView.RefreshControl).To(vm => vm.RefreshCommand);
            set.Bind(this.tableView.RefreshControl).For(control => control.BackgroundColor).To(vm => vm.Theme.ColorBackground);
            set.Bind(this.tableView.RefreshControl).For("Busy").To(vm => vm.IsLoading);

            // None of the bindings declared on the set are active until Apply runs.
            set.Apply();
        }

        private void SetupConstraints()
        {
            // Zero offsets on all four edges make the table fill the view exactly.
            this.View.AddConstraints(new[]
            {
                this.tableView.AtTopOf(this.View, 0),
                this.tableView.AtLeadingOf(this.View, 0),
                this.tableView.AtTrailingOf(this.View, 0),
                this.tableView.AtBottomOf(this.View, 0),
            });
        }
    }
}
