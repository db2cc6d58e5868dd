/*
 * Shows the user's downloaded programmes in a grouped, expandable table fed by the view model's
 * Downloads, with a navigation button that deletes every download after a yes/no alert. LoadView
 * makes the table the root view. ViewDidLoad then runs SetupBindings before SetupConstraints, so
 * the source and bindings exist before layout is added. LoadingViewModel.HasItems decides whether
 * the table or the loading layout is visible. A tap recogniser on the table forwards taps to
 * WatchCommand. A share helper turns file paths into URLs and presents a system share sheet.
 */
using System.Linq;
using CoreGraphics;
using Foundation;
using System.Collections.Generic;
using UIKit;
using MelviTra.Components.Apple.TableView;
using MelviTra.Components.Apple.TableView.Sources;
using MelviTra.Contracts.Core.Views;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.WeakSubscription;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MelviTra.FileSystem;
using MyTV.Core.ApiClient.Service;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using MyTV.Backend.Enums;
using Serilog;

namespace MyTV.iOS.Views.Downloads
{
    /// <summary>
    /// Recorded programmes list. Its only bulk action is deleting every download.
    /// </summary>
    [MvxTabPresentation(WrapInNavigationController = false)]
    public class ProgrammeDownloadsViewController : MvxViewController<ProgrammeDownloadsViewModel>, IMvxTabBarItemViewController
    {
        private UITableView tableView;
        /// <summary>
        /// The same object is assigned to tableView.Source, and the delete handler reaches it again
        /// through that property.
        /// </summary>
        private ActionableTableViewSource tableViewSource;

        public string TabName => "PROGRAMMES_DOWNLOADS_TAB_TITLE";
        public string TabIconName => "TabSport";
        public string TabSelectedIconName => "TabSportSelected";

        public override void LoadView()
        {
            base.LoadView();
            // The table replaces the view created by base.LoadView and becomes the controller's
            // root view.
            View = tableView = new ExpandableTableView(CGRect.Empty, UITableViewStyle.Grouped)
            {
                BackgroundColor = Theme.PrimaryBackgroundColor,
                AlwaysBounceVertical = false,
                SeparatorStyle = UITableViewCellSeparatorStyle.None,
                SectionHeaderHeight = 0
            };
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Bindings come first, so the table source and the loading-layout binding are set up
            // before the size constraints are added.
            SetupBindings();
            SetupConstraints();
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<ProgrammeDownloadsViewController, ProgrammeDownloadsViewModel>();

            // The source creates its cells under ProgrammeDownloadedTableViewCell.Key. It is
            // attached to the table before the Downloads binding below starts feeding it items.
            tableViewSource = new ActionableTableViewSource(tableView, ProgrammeDownloadedTableViewCell.Key);
            tableViewSource.AddTabBarVerticalSpace();
            tableView.Source = tableViewSource;

            // After confirmation, RemoveAll is called with no filter, so every download goes, not
            // a selection. The badge is then refreshed and the table emptied.
            NavigationItem.RightBarButtonItem = new UIBarButtonItem("ALL_DELETE_DOWNLOAD".Localize(), UIBarButtonItemStyle.Plain, (s, e) =>
            {
                var resourcLoader = Mvx.IoCProvider.Resolve<IMvxTextProvider>();
                var alertController = UIAlertController.Create(
                      resourcLoader.GetText("DELETE_ALL_EVENTS_DOWNLOADED_REQ"),
                      resourcLoader.GetText("DELETE_ALL_EVENTS_DOWNLOADED_DSC"),
                      UIAlertControllerStyle.Alert);

                alertController.AddAction(UIAlertAction.Create(resourcLoader.GetText("NO"), UIAlertActionStyle.Cancel, null));
                alertController.AddAction(UIAlertAction.Create(resourcLoader.GetText("YES"), UIAlertActionStyle.Default, (action) =>
                {
                    // The downloads service is resolved from the IoC container when YES is tapped,
                    // not stored on the controller.
                    Mvx.IoCProvider.Resolve<IDownloadsService>().RemoveAll();

                    this.PublishMessage(new UpdateBadgeEvent(this)
                    {
                        Page = PageType.Downloads
                    });
                    (tableView.Source as ActionableTableViewSource).ItemsSource.Clear();
                }));

                PresentViewController(alertController, true, null);
            });
            NavigationItem.RightBarButtonItem.TintColor = Theme.PrimaryForegroundColor;

            // When HasItems is false, the table is hidden and the view tagged LoadingLayoutTagId
            // is shown. When HasItems is true, the reverse holds.
            set.Bind(tableView).For(tv => tv.Hidden).To(vm => vm.LoadingViewModel.HasItems).WithConversion<InvertedBoolConverter>();
            set.Bind(View.WithTag(LoadableViewModel.LoadingLayoutTagId)).For(tv => tv.Hidden).To(vm => vm.LoadingViewModel.HasItems);

            set.Bind(tableViewSource).To(vm => vm.Downloads);
            set.Bind(NavigationItem).For(n => n.Title).To(vm => vm.Name);

            var tableClickGR = new UITapGestureRecognizer();
            // Any tap anywhere on the table runs WatchCommand through this recogniser.
            set.Bind(tableClickGR).For(c => c.Command).To(vm => vm.WatchCommand);
            tableView.AddGestureRecognizer(tableClickGR);
            set.Apply();
        }

        private void SetupConstraints()
        {
            // Nothing is constrained if LoadView has not produced a table.
            if (tableView == null) return;

            this.View.WithSameCenterX(tableView);
            this.View.WithSameCenterY(tableView);
            this.View.WithSameWidth(tableView);
            this.View.WithSameHeight(tableView);
        }

        private void ShareDownloadedItem(IEnumerable<string> filePaths)
        {
            // Each path goes through FileSystem.GetUrl and becomes a file NSUrl. ToArray builds
            // the array the activity controller needs.
            var filenameUrls = filePaths
                .Select(p =>
                {
                    string path = FileSystem.GetUrl(p);
                    return NSUrl.FromFilename(path);
                }).ToArray();

            var activityController = new UIActivityViewController(filenameUrls, null)
            {
                TintColor = Theme.PrimaryForegroundColor
            };

            NavigationController.CurrentViewController.PresentViewController(activityController, false, null);
            // The popover check runs after presentation. When the sheet shows as a popover, it is
            // anchored to the full bounds of the table.
            if (activityController.PopoverPresentationController != null)
            {
                activityController.PopoverPresentationController.SourceView = tableView;
                activityController.PopoverPresentationController.SourceRect = tableView.Bounds;
            }
        }
    }
}
