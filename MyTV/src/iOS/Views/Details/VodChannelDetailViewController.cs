/*
 * Presents a VOD channel's details modally as a form sheet, layering the poster, a dim view, a
 * dark blur, a table of detail cells and a loading spinner. LoadView builds and registers these
 * views, and ViewDidLoad then constrains them and applies the bindings. While the view model is
 * loading, the spinner is visible and animating and the table is hidden; a tap in the top 100
 * points of the table runs CloseCommand. When the view model raises ReminderRequested, the
 * controller asks for calendar access through the AppDelegate. If access is granted, it builds a
 * prefilled event from the view model's times and title and presents the system event editor,
 * which Completed later dismisses.
 */
using System;
using System.Threading.Tasks;
using MelviTra.Components.Apple.Helpers;
using CoreGraphics;
using EventKit;
using EventKitUI;
using Foundation;
using UIKit;
using FFImageLoading.Cross;
using Humanizer;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Localization;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MyTV.Core;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using MyTV.Apple.Views.Home;
using MelviTra.Contracts.Apple.Views;

namespace MyTV.iOS.Views.Details
{
    [MvxModalPresentation(ModalPresentationStyle = UIModalPresentationStyle.FormSheet, WrapInNavigationController = false)]
    public class VodChannelDetailViewController : MvxViewController<VodChannelDetailViewModel>, IEKEventEditViewDelegate
    {
        /// <summary>
        /// One store is kept for the controller's lifetime; the same store is used for the
        /// permission request, for creating the event and by the editor.
        /// </summary>
        private readonly EKEventStore eventStore = new EKEventStore();

        private UIVisualEffectView visualEffectView;
        private MvxCachedImageView imageView;
        private UITableView tableView;
        private UIActivityIndicatorView indicatorView;

        public override void LoadView()
        {

            // The dark blur is added above the poster and the dim view, so it blurs the poster
            // behind the table.
            UIBlurEffect blurEffect = UIBlurEffect.FromStyle(UIBlurEffectStyle.Dark);

            visualEffectView = new UIVisualEffectView(blurEffect)
            {
                Alpha = 1f,
                TranslatesAutoresizingMaskIntoConstraints = false
            };

            // Black at 70 percent opacity, given as white 0 with alpha 0.7.
            var dimView = new UIView()
            {
                BackgroundColor = UIColor.FromWhiteAlpha(0, 0.7f)
            };

            imageView = new MvxCachedImageView()
            {
                ContentMode = FFImageLoading.Work.ImageViewHelper.ConvertScaleType(Theme.DefaultImageScaleType),
                TranslatesAutoresizingMaskIntoConstraints = false
            };

            indicatorView = new UIActivityIndicatorView(UIActivityIndicatorViewStyle.WhiteLarge);
            indicatorView.TranslatesAutoresizingMaskIntoConstraints = false;
            
            tableView = new UITableView()
            {
                BackgroundColor = UIColor.Clear,
                SeparatorStyle = UITableViewCellSeparatorStyle.None,
                SectionHeaderHeight = 0,
                TranslatesAutoresizingMaskIntoConstraints = false
            };

            // Each cell class is registered under its own Key, so dequeuing by that key returns an
            // instance of that class.
            tableView.RegisterClassForCellReuse(typeof(VodChannelDetailTableViewCell), VodChannelDetailTableViewCell.Key);
            tableView.RegisterClassForCellReuse(typeof(VodChannelCloseTableViewCell), VodChannelCloseTableViewCell.Key);
            tableView.RegisterClassForCellReuse(typeof(VodChannelPosterTableViewCell), VodChannelPosterTableViewCell.Key);
            tableView.RegisterClassForCellReuse(typeof(VodChannelTitleTableViewCell), VodChannelTitleTableViewCell.Key);
            tableView.RegisterClassForCellReuse(typeof(VodChannelWatchTableViewCell), VodChannelWatchTableViewCell.Key);
            tableView.RegisterClassForCellReuse(typeof(VodChannelDescriptionTableViewCell), VodChannelDescriptionTableViewCell.Key);
            tableView.RegisterClassForCellReuse(typeof(VodChannelProgressTableViewCell), VodChannelProgressTableViewCell.Key);
            tableView.RegisterClassForCellReuse(typeof(VodChannelAdditionalInfoTableViewCell), VodChannelAdditionalInfoTableViewCell.Key);

            View = new UIView()
            {
                BackgroundColor = UIColor.Magenta
            };

            // Subviews are stacked back to front in this order, so the spinner is drawn above the
            // table and the table above the blurred poster.
            View.AddSubview(imageView);
            View.AddSubview(dimView);
            View.AddSubview(visualEffectView);
            View.AddSubview(tableView);
            View.AddSubview(indicatorView);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            SetupConstraints();
            SetupBindings();
        }

        /// <summary>
        /// The editor calls this for every outcome, including saved, cancelled or deleted, and it
        /// dismisses the editor whatever the action is.
        /// </summary>
        public void Completed(EKEventEditViewController controller, EKEventEditViewAction action)
        {
            controller.DismissViewController(true, null);
        }

        private void SetupConstraints()
        {
            // The blur and the poster fill the whole view; the table spans its full width from top
            // to bottom; the spinner is centred.
            this.View.AddConstraints(
                this.visualEffectView.AtLeftOf(View, 0),
                this.visualEffectView.WithSameSize(View),
                this.visualEffectView.AtTopOf(View, 0),
                this.visualEffectView.AtBottomOf(View, 0),
                this.imageView.AtLeftOf(View, 0),
                this.imageView.AtTopOf(View, 0),
                this.imageView.AtBottomOf(View, 0),
                this.imageView.WithSameSize(View),
                this.tableView.AtLeftOf(View, 0),
                this.tableView.AtTopOf(View, 0),
                this.tableView.AtBottomOf(View, 0),
                this.tableView.WithSameWidth(View),
                this.indicatorView.WithSameCenterX(View),
                this.indicatorView.WithSameCenterY(View)
            );
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<VodChannelDetailViewController, VodChannelDetailViewModel>();

            set.Bind(imageView).For(v => v.ImageUrl).To(vm => vm.VodChannelDecorator.PosterUrl);

            // While IsLoading is true, the spinner is shown and animating and the table is
            // hidden. Otherwise the reverse holds.
            set.Bind(indicatorView).For(v => v.Hidden).To(vm => vm.IsLoading).WithConversion<InvertedBoolConverter>();

            // The table is hidden exactly while the spinner is shown, so only one of them is
            // visible at a time.
            set.Bind(tableView).For(v => v.Hidden).To(vm => vm.IsLoading);

            // A shared table delegate replaces the default one; the close gesture below is added
            // separately.
            tableView.Delegate = new MelviTra.Components.Apple.TableView.TableViewDelegate(tableView);

            var closeTapGestureRecognizer = new UITapGestureRecognizer(() => ViewModel.CloseCommand.Execute());
            closeTapGestureRecognizer.ShouldReceiveTouch = (gestureRecognizer, touch) =>
            {
                // The location is in the table's own coordinates, which include the scroll offset,
                // so the 100 point band belongs to the first content and moves with it when
                // scrolled.
                var location = touch.LocationInView(tableView);
                // The Close detail UITableViewCell section start at the top of the ViewModelController until 100 pixels height
                return (location.Y <= 100);
            };
            tableView.AddGestureRecognizer(closeTapGestureRecognizer);

            // Reloading here, before Apply, makes the table query its data source once the
            // delegate is set.
            tableView.ReloadData();

            // The same IsLoading flag that shows the spinner also drives its animation.
            set.Bind(indicatorView).For(v => v.IsAnimating).To(vm => vm.IsLoading);

            // register for wathching events
            ViewModel.ReminderRequested += AddToCalendarRequested;

            set.Apply();
        }

        /// <summary>
        /// Being async void, the handler returns to the view model at the first await; if access is
        /// denied, it does nothing and shows no message.
        /// </summary>
        private async void AddToCalendarRequested(object s, EventArgs args)
        {
            bool access = await requestPermission(eventStore);

            if (access == true)
            {
                EKEvent theEvent = EKEvent.FromStore(eventStore);
                // The event goes to the store's default calendar for new events; the user can
                // change it in the editor.
                theEvent.Calendar = eventStore.DefaultCalendarForNewEvents;

                // The DateTimeOffset values are converted through their UTC DateTime, which keeps
                // the same instant in the NSDate.
                theEvent.StartDate = (NSDate)ViewModel.StartTime.UtcDateTime;
                theEvent.EndDate = (NSDate)ViewModel.EndTime.UtcDateTime; 

                theEvent.Title = ViewModel.Title;

                // The editor gets the same store that created the event, and this controller as
                // its delegate, so Completed is called when the user finishes.
                var viewController = new EKEventEditViewController()
                {
                    EventStore = eventStore,
                    Event = theEvent,
                    EditViewDelegate = this
                };

                // The editor is presented on top of this modal detail sheet.
                this.PresentViewController(viewController, true, null); ;
            }
        }

        private async Task<bool> requestPermission(EKEventStore store)
        {
            // The cast throws an InvalidCastException if the application delegate is not an
            // AppDelegate.
            var appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            var requestPermissionResult = await appDelegate.RequestPermission(store);

            // Only Item1 of the returned tuple is used, and it alone decides whether the editor is
            // shown.
            return requestPermissionResult.Item1;
        }
   }
}
