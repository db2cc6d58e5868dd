/*
 * Lets the user choose how often a playlist reloads itself, from a table of update frequencies
 * placed inside a scroll view. Selecting a row goes through OnUpdateFrequencySelected, which hands
 * the frequency to UpdateFrequencyAndClose on the view model. The Done and Cancel bar buttons run
 * DoneCommand and CloseCommand. ViewDidLoad creates both bar buttons before SetupBindings, because
 * the Done binding turns HasSelectedUpdateFrequency into either doneBarButtonItem or null, and so
 * that item must already exist.
 */
using UIKit;
using CoreAnimation;
using CoreGraphics;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MyTV.Core.ViewModels;
using MelviTra.Contracts.Core.Components;

namespace MyTV.iOS.Views.PlaylistAutoReloadingSettings
{
    /// <summary>
    /// Form sheet wrapped in a navigation controller, so the Done and Cancel bar buttons have a bar
    /// to sit in.
    /// </summary>
    [MvxModalPresentation(ModalPresentationStyle = UIModalPresentationStyle.FormSheet, WrapInNavigationController = true)]
    public class PlaylistAutoReloadingSettingsViewController : MvxViewController<PlaylistAutoReloadingSettingsViewModel>
    {
        /// <summary>
        /// A separate Theme instance, read here only for MenuItemHeight.
        /// </summary>
        private ITheme theme = new Theme();

        private UIBarButtonItem closeBarButtonItem;
        private UIBarButtonItem doneBarButtonItem;

        private UIScrollView scrollView;
        private UITableView tableView;

        public override void LoadView()
        {
            View = scrollView = new UIScrollView(CGRect.Empty)
            {
                BackgroundColor = UIColor.DarkTextColor
            };

            // The table source receives OnUpdateFrequencySelected as its selection callback. The
            // top inset of 10 leaves a gap above the first row.
            scrollView.AddSubview(tableView = new UITableView()
            {
                BackgroundView = new UIView
                {
                    BackgroundColor = UIColor.Clear
                },
                Source = new UpdateFrequencyTableViewSource<IUpdateFrequencyItemViewModel>(OnUpdateFrequencySelected),
                BackgroundColor = UIColor.DarkTextColor,
                SectionHeaderHeight = 0,
                ContentInset = new UIEdgeInsets(10, 0, 0, 0)
            });

            // Registering UpdateFrequencyTableViewCell under its Key lets rows be dequeued under
            // that key.
            tableView.RegisterClassForCellReuse(typeof(UpdateFrequencyTableViewCell), UpdateFrequencyTableViewCell.Key);
        }

        private void OnUpdateFrequencySelected(MyTV.ServiceModel.Enums.UpdateFrequency frequency)
        {
            // The view model both stores the chosen frequency and closes the sheet, so a row tap
            // needs no separate Done tap.
            ViewModel.UpdateFrequencyAndClose(frequency);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            scrollView.AddSubview(tableView);

            // Done is placed here first. The binding in SetupBindings then swaps it for null while
            // no frequency is selected.
            NavigationItem.RightBarButtonItem = doneBarButtonItem = new UIBarButtonItem("DONE".Localize(), UIBarButtonItemStyle.Done, (s, e) =>
            {
                ViewModel.DoneCommand.Execute();
            })
            {
                TintColor = Theme.PrimaryForegroundColor
            };

            // Cancel stays on the left the whole time, since no binding touches LeftBarButtonItem.
            NavigationItem.LeftBarButtonItem = closeBarButtonItem = new UIBarButtonItem("CANCEL".Localize(), UIBarButtonItemStyle.Done, (s, e) =>
            {
                ViewModel.CloseCommand.Execute();
            })
            {
                TintColor = Theme.PrimaryForegroundColor
            };

            SetupConstraints();
            SetupBindings();
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<PlaylistAutoReloadingSettingsViewController, PlaylistAutoReloadingSettingsViewModel>();

            set.Bind(NavigationItem).For(v => v.Title).To(vm => vm.Name);

            // The Done button appears or disappears according to HasSelectedUpdateFrequency.
            set.Bind(NavigationItem).For(v => v.RightBarButtonItem).To(vm => vm.HasSelectedUpdateFrequency).WithConversion<BoolValueConverter<UIBarButtonItem>>(doneBarButtonItem, null);

            // The source is reached by casting tableView.Source back to its generic type, so
            // UpdateFrequencies flow into its ItemsSource.
            set.Bind(tableView.Source as UpdateFrequencyTableViewSource<IUpdateFrequencyItemViewModel>).For(v => v.ItemsSource).To(vm => vm.UpdateFrequencies);
            set.Apply();

            // The table is reloaded after Apply, so the rows reflect the bound UpdateFrequencies.
            tableView.ReloadData();
        }

        private void SetupConstraints()
        {
            View.AddConstraints(
                scrollView.AtLeftOf(View, 0),
                scrollView.WithSameSize(View),
                scrollView.AtTopOf(View, 0)
            );

            // The table is as wide as the scroll view. Its height is the scroll view's height plus
            // ten menu-item heights. For example, with a 600-point scroll view and a
            // MenuItemHeight of 50, the table is 600 + 500 = 1100 points tall.
            scrollView.AddConstraints(
                tableView.AtLeftOf(scrollView, 0),
                tableView.WithSameWidth(scrollView),
                tableView.WithSameHeight(scrollView).Apply(l => l.Constant = theme.MenuItemHeight * 10)
            );
        }
    }
}
