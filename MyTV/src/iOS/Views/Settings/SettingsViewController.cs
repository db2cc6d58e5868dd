/*
 * Shows the settings as a grouped table. Rows come from the view model's Settings, and the cell
 * class for each row is picked from its template type. LoadView builds the table and registers
 * seven setting cells plus a header and footer. ViewDidLoad pins the table, binds a
 * LoadableEntityTableViewSource to Settings, sets how template ids map to cell keys, and then
 * reloads once. The source is kept in a field so that its EntityContainer can be set after the
 * source is created inside the Bind call.
 */
namespace MyTV.iOS.Views.Settings
{
    using MelviTra.Components.Apple.TableView.Sources;
    using MelviTra.Components.Apple.TableView.Utils;
    using MelviTra.Components.Core.Models;
    using MelviTra.Contracts.Apple;
    using MelviTra.Contracts.Core.Components;
    using CoreGraphics;
    using Foundation;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Backend.Enums;
    using MyTV.Core.ViewModels;
    using UIKit;

    /// <summary>
    /// Root settings list. The template type of each row's entity decides which cell class renders
    /// it.
    /// </summary>
    public class SettingsViewController : MvxViewController<SettingsViewModel>
    {
        private UITableView tableView;

        /// <summary>
        /// Assigned inside the Bind call in SetupBindings. Its EntityContainer is set right after
        /// that, before Apply.
        /// </summary>
        private LoadableEntityTableViewSource tableViewSource;

        public override void LoadView()
        {
            base.LoadView();

            ITheme theme = this.Theme();
            // The title is read from the view model, so ViewModel must already be set when
            // LoadView runs.
            this.Title = this.ViewModel.SettingsName;
            this.View.BackgroundColor = theme.ColorBackground;

            // Grouped style draws each section as a separate block. The section header and footer
            // types are registered below.
            this.tableView = new UITableView(CGRect.Empty, UITableViewStyle.Grouped);
            this.tableView.TranslatesAutoresizingMaskIntoConstraints = false;
            this.tableView.BackgroundColor = theme.ColorBackground;
            this.tableView.AccessibilityIdentifier = "RecentsTableView_TableView";
            // Every key returned by the EntityContainer switch must be registered here. Dequeuing
            // an unregistered reuse identifier throws in UIKit.
            this.tableView.RegisterNibForCellReuse(SettingCustomEpgTableViewCell.Nib, SettingCustomEpgTableViewCell.Key);
            this.tableView.RegisterNibForCellReuse(SettingDefaultTableViewCell.Nib, SettingDefaultTableViewCell.Key);
            this.tableView.RegisterNibForCellReuse(SettingDownloadTableViewCell.Nib, SettingDownloadTableViewCell.Key);
            this.tableView.RegisterNibForCellReuse(SettingRecentTableViewCell.Nib, SettingRecentTableViewCell.Key);
            this.tableView.RegisterNibForCellReuse(SettingServerTableViewCell.Nib, SettingServerTableViewCell.Key);
            this.tableView.RegisterNibForCellReuse(SettingSocialTableViewCell.Nib, SettingSocialTableViewCell.Key);
            this.tableView.RegisterNibForCellReuse(SettingStreamingTableViewCell.Nib, SettingStreamingTableViewCell.Key);
            this.tableView.RegisterClassForHeaderFooterViewReuse(typeof(DefaultTableViewSectionHeader), DefaultTableViewSectionHeader.Key);
            this.tableView.RegisterClassForHeaderFooterViewReuse(typeof(DefaultTableViewSectionFooter), DefaultTableViewSectionFooter.Key);
            this.View.AddSubview(this.tableView);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Order matters here. The source and its EntityContainer exist only after
            // SetupBindings, so the ReloadData call that follows depends on it.
            this.SetupConstraints();
            this.SetupBindings();

            // Forces a first reload once the source has been bound, so rows already present in
            // Settings appear immediately.
            this.tableView.ReloadData();
        }


        private void SetupConstraints()
        {
            this.View.AddConstraints(new[]
            {
                this.tableView.AtTopOf(this.View, 0),
                this.tableView.AtLeadingOf(this.View, 0),
                this.tableView.AtTrailingOf(this.View, 0),
                this.tableView.AtBottomOf(this.View, 0)
            });
        }

        private void SetupBindings()
        {
            // The explicit type arguments give typed lambdas, so vm.Settings is checked against
            // SettingsViewModel at compile time.
            var set = this.CreateBindingSet<SettingsViewController, SettingsViewModel>();

            // Table view bindings
            set.Bind(this.tableViewSource = new LoadableEntityTableViewSource(this.tableView)).To(vm => vm.Settings);
            // templateId is cast to SettingOptionTemplateType. None and any value without a case
            // fall back to the default cell, so a new template type still renders instead of
            // failing.
            this.tableViewSource.EntityContainer = new EntityContainer((templateId) =>
            {
                // For example, an entity whose template id casts to Download gets
                // SettingDownloadTableViewCell.Key. An id that matches no case, including one
                // outside the enum's named values, gets SettingDefaultTableViewCell.Key.
                switch ((SettingOptionTemplateType)templateId)
                {
                    case SettingOptionTemplateType.Server:
                        return SettingServerTableViewCell.Key;
                    case SettingOptionTemplateType.Download:
                        return SettingDownloadTableViewCell.Key;
                    case SettingOptionTemplateType.Recent:
                        return SettingRecentTableViewCell.Key;
                    case SettingOptionTemplateType.Social:
                        return SettingSocialTableViewCell.Key;
                    case SettingOptionTemplateType.Streaming:
                        return SettingStreamingTableViewCell.Key;
                    case SettingOptionTemplateType.CustomEpg:
                        return SettingCustomEpgTableViewCell.Key;
                    case SettingOptionTemplateType.None:
                    default:
                        return SettingDefaultTableViewCell.Key;
                }
            });

            // Apply runs after EntityContainer is set, so the first rows delivered by the Settings
            // binding already have a way to map to cell keys.
            set.Apply();
        }
    }
}
