/*
 * Lists the episodes of a TV series channel in a table, presented modally as a form sheet wrapped
 * in a navigation controller. LoadView makes the table the root view. ViewDidLoad then puts an
 * item on the right of the navigation bar, gives the table a base source for episode decorators
 * and reloads it.
 */
using MelviTra.Components.Apple.Shared.Sources.TableViews;
using MelviTra.Interfaces.Apple;
using MelviTra.ViewModels.Core;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using MyTV.iOS.TableViews.Cells;
using MyTV.iOS.TableViews.Headers;
using MyTV.ServiceModel;
using Foundation;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using UIKit;
using MelviTra.Components.Apple.Shared.Helpers;
using MvvmCross.Platforms.Ios.Views;
using MyTV.iOS;
using MelviTra.Components.Apple.Shared.ViewControllers;

namespace MyTV.Apple.Views.Channels
{
    /// <summary>
    /// The navigation controller wrapper is what gives NavigationItem a visible bar in ViewDidLoad.
    /// </summary>
    [MvxModalPresentation(ModalPresentationStyle = UIModalPresentationStyle.FormSheet, WrapInNavigationController = true)]
    public class TvSerieChannelEpisodesViewController
        : MvxViewController<TvSerieChannelEpisodesViewModel>
    {
        private UITableView tableView;

        private readonly UIBarButtonItem closeButton;

        public override void LoadView()
        {
            tableView = new UITableView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                SeparatorColor = UIColor.Clear
            };

            View = tableView;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            NavigationItem.RightBarButtonItem = new UIBarButtonItem();

            SetupBindings();
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        private void SetupBindings()
        {
            var tableViewSource = new BaseTableViewSource<TvChannelEpisodesDecorator, ServicePackage>(tableView);
            tableView.Source = tableViewSource;
            // Reloaded straight after the source is attached, so rows are requested from it at
            // once.
            tableView.ReloadData();
        }

        private void SetupConstraints()
        {
            // Pinning to the safe area keeps rows clear of the navigation bar and screen insets.
            tableView.AutoPinEdgesToSuperviewSafeArea();
        }
    }
}
