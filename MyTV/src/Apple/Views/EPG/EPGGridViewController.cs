/*
 * Shows the EPG grid: a horizontal time ruler in a header scroll view above a programme collection
 * view, with a vertical line that marks the current time. LoadView creates the views, and
 * ViewDidLoad first binds the ruler, the indicator and the collection source to the view model and
 * then adds and constrains the views. Horizontal scrolling is driven by the header: it starts
 * hidden and without interaction, and OnLoadCompleted enables it and scrolls it to about the
 * current time. After that, every header scroll copies the offset to the collection view and moves
 * the indicator. While the view is visible a one-minute timer moves the indicator, and the
 * layout's content-size event resizes the ruler. Tapping a programme shows an options alert.
 */
using System;
using System.Linq;
using MelviTra.Components.Apple.Views.Alerts;
using MelviTra.Contracts.Apple;
using MelviTra.Contracts.Core.Extensions;
using MelviTra.Contracts.Core.Localizations;
using MelviTra.Contracts.Core.Utils.Layouts;
using MelviTra.Core.Utils.SystemIntegrations;
using CloudKit;
using CoreGraphics;
using EventKit;
using EventKitUI;
using Foundation;
using MyTV.Core.Constants;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MyTV.Core.PresentationAttributes;
using MyTV.Core.ViewModels;
using MyTV.iOS.Presenters.Presentation.Attributes;
using MyTV.iOS.Views.Channels;
using MyTV.ServiceModel;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Views;
using Serilog;
using UIKit;
using Common = MyTV.Core.Constants.View.Common;
using Layout = MyTV.Core.Constants.View.Layout;

namespace MyTV.Apple.Views.EPG
{
    [InnerViewPresentation(ContainerViewType = typeof(LiveChannelsParentViewController), InnerViewType = InnerViewType.EPGGrid)]
    public class EPGGridViewController : MvxViewController<EPGGridViewModel>, IChildViewController, IEKEventEditViewDelegate
    {
        /// <summary>
        /// One event store is used for both the lookup of existing calendar events and the editor
        /// that GetOrCreateEvent presents.
        /// </summary>
        private readonly EKEventStore eventStore = new EKEventStore();
        private UIStackView stackView;
        private UIView collectionViewContainer;
        private UIScrollView headerScrollView;
        private EPGRulerView rulerView;
        private NSLayoutConstraint timeIndicatorViewLeadingConstraint;
        private EPGTimeIndicatorView timeIndicatorView;
        private NSLayoutConstraint rulerViewWidthConstraint;
        private UICollectionView collectionView;
        private EPGGridViewLayout collectionViewLayout;
        private UITableView tableView;
        private NSLayoutConstraint tableViewWidthConstraint;
        private NSTimer timer;
        private UIBarButtonItem resetBarButtonItem;

        /// <summary>
        /// The horizontal pixel offset of the current local time from midnight, with seconds
        /// dropped. At 14:30:45 the date becomes 14:30:00, which is 52200 seconds after midnight
        /// and so gives 52200 times PixelsPerSecond.
        /// </summary>
        private static double CurrentTimePosition
        {
            get
            {
                var date = new DateTime(
                    DateTime.Now.Year,
                    DateTime.Now.Month,
                    DateTime.Now.Day,
                    DateTime.Now.Hour,
                    DateTime.Now.Minute,
                    0,
                    DateTimeKind.Local
                );

                return (date - DateTime.Today).TotalSeconds * MyTVConstants.Epg.PixelsPerSecond;
            }
        }

        public override void LoadView()
        {
            View = new UIView
            {
                BackgroundColor = Common.SecondaryBackground
            };

            stackView = new UIStackView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                Axis = UILayoutConstraintAxis.Horizontal,
                Distribution = UIStackViewDistribution.Fill,
            };

            collectionViewContainer = new UIView
            {
                Frame = CGRect.Empty
            };

            // The header starts hidden and does not take touches. OnLoadCompleted turns both on,
            // so the grid cannot be scrolled horizontally before the data has loaded.
            headerScrollView = new UIScrollView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                AlwaysBounceHorizontal = true,
                ContentInset = new UIEdgeInsets(0, 0, 0, Layout.Epg.GridHeaderSpacing),
                UserInteractionEnabled = false,
                Hidden = true
            };

            // The header is the single source of horizontal scrolling. OnScrolled copies its X
            // offset to the collection view.
            headerScrollView.Scrolled += OnScrolled;

            // This is subscribed in LoadView, which runs before ViewDidLoad, so a load that
            // finishes early is still seen.
            ViewModel.LoadCompleted += OnLoadCompleted;

            rulerView = new EPGRulerView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
            };

            timeIndicatorView = new EPGTimeIndicatorView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
            };

            collectionViewLayout = new EPGGridViewLayout();
            // The layout reports its content size after it computes it, and OnUpdateContentSize
            // uses that to set the ruler width and to scroll again.
            collectionViewLayout.DidUpdateContentSize += OnUpdateContentSize;

            collectionView = new UICollectionView(CGRect.Empty, collectionViewLayout)
            {
                TranslatesAutoresizingMaskIntoConstraints = false
            };

            tableView = new UITableView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                BackgroundColor = Color.EpgBackground,
            };
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            SetupBindings();
            SetupConstraints();
        }

        /// <summary>
        /// Moves the indicator at once and then every minute while the view is visible. The old
        /// timer is invalidated first so that two repeating timers never run together.
        /// </summary>
        public override async void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);

            Title = ViewModel.SectionName;

            UpdateTimeIndicatorView();
            timer?.Invalidate();
            timer = NSTimer.CreateRepeatingScheduledTimer(TimeSpan.FromMinutes(1), UpdateTimeIndicatorView);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);

            // The timer stops when the view goes away and is created again in ViewWillAppear.
            timer?.Invalidate();
            timer = null;
        }

        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);

            coordinator.AnimateAlongsideTransition(context =>
            {
                // Invalidating the layout inside the transition animation makes the grid recompute
                // its item frames for the new size.
                collectionViewLayout.InvalidateLayout();

                // Fixes Scrolling Issue in collectionView
                CGPoint offset = collectionView.ContentOffset;
                offset.X -= 1;
                collectionView.SetContentOffset(offset, animated: false);

            }, completion: context => { });
        }

        public void WillShow()
        {
            View.Alpha = 1;
        }

        public void DidShow()
        {
        }

        /// <summary>
        /// Delegate callback from the calendar editor. It dismisses the editor for every action,
        /// whether the event was saved, cancelled or deleted.
        /// </summary>
        public void Completed(EKEventEditViewController controller, EKEventEditViewAction action)
        {
            controller.DismissViewController(animated: true, completionHandler: null);
        }

        private void SetupBindings()
        {
            // Any live change to the decorator collection reloads the whole collection view.
            ViewModel.EPGDecorators.CollectionChangedLive += (s, e) => collectionView.ReloadData();

            var bindings = this.CreateBindingSet<EPGGridViewController, EPGGridViewModel>();

            // The ruler and the time indicator are bound through the custom
            // "BindAnimatedDataContext" target, to the day-ruler decorators and the time-indicator
            // decorator respectively.
            bindings.Bind(rulerView)
                .For("BindAnimatedDataContext")
                .To(vm => vm.DayRulerDecorators);

            bindings.Bind(timeIndicatorView)
                .For("BindAnimatedDataContext")
                .To(vm => vm.TimeIndicatorDecorator);

            bindings.Apply();

            // The source reads the same EPGDecorators collection whose changes trigger the reload
            // above.
            var dataSource = new EPGGridCollectionViewSource(collectionView)
            {
                ItemsSource = ViewModel.EPGDecorators
            };

            dataSource.OnProgrammeClicked += OnProgrammeClicked;

            collectionView.Source = dataSource;
        }

        private void SetupConstraints()
        {
            // Views must be in one hierarchy before anchors between them can be constrained, so
            // all subviews are added before any constraint is made.
            View.AddSubviews(stackView);
            stackView.AddArrangedSubview(collectionViewContainer);

            collectionViewContainer.AddSubviews(headerScrollView, collectionView);
            headerScrollView.AddSubview(rulerView);

            collectionViewContainer.AddSubview(timeIndicatorView);

            stackView.TopAnchor.ConstraintEqualTo(View.SafeAreaLayoutGuide.TopAnchor).Active = true;
            stackView.BottomAnchor.ConstraintEqualTo(View.SafeAreaLayoutGuide.BottomAnchor).Active = true;
            stackView.LeadingAnchor.ConstraintEqualTo(View.SafeAreaLayoutGuide.LeadingAnchor).Active = true;
            stackView.TrailingAnchor.ConstraintEqualTo(View.SafeAreaLayoutGuide.TrailingAnchor).Active = true;

            // The header starts TickWidth points to the right of the container's leading edge, so
            // the ruler's x = 0 lines up with the grid content behind the tick column. The
            // indicator constant adds the same TickWidth.
            headerScrollView.LeadingAnchor.ConstraintEqualTo(collectionViewContainer.LeadingAnchor, collectionViewLayout.TickWidth).Active = true;
            headerScrollView.TopAnchor.ConstraintEqualTo(collectionViewContainer.TopAnchor).Active = true;
            headerScrollView.TrailingAnchor.ConstraintEqualTo(collectionViewContainer.TrailingAnchor).Active = true;
            headerScrollView.HeightAnchor.ConstraintEqualTo(MyTVConstants.Epg.HeaderHeight).Active = true;

            rulerView.TopAnchor.ConstraintEqualTo(headerScrollView.TopAnchor).Active = true;
            rulerView.BottomAnchor.ConstraintEqualTo(headerScrollView.BottomAnchor).Active = true;
            rulerView.LeadingAnchor.ConstraintEqualTo(headerScrollView.LeadingAnchor).Active = true;
            rulerView.TrailingAnchor.ConstraintEqualTo(headerScrollView.TrailingAnchor).Active = true;
            // The ruler sets the header's scrollable width. It starts at the layout's current
            // content width and is replaced by OnUpdateContentSize when the layout reports a new
            // size.
            rulerViewWidthConstraint = rulerView.WidthAnchor.ConstraintEqualTo(collectionViewLayout.CollectionViewContentSize.Width);
            rulerViewWidthConstraint.Active = true;

            // The indicator spans the full height of the container, covering both the header and
            // the grid.
            timeIndicatorView.TopAnchor.ConstraintEqualTo(collectionViewContainer.TopAnchor).Active = true;
            timeIndicatorView.BottomAnchor.ConstraintEqualTo(collectionViewContainer.BottomAnchor).Active = true;
            // x = current time offset + TickWidth, kept current by UpdateTimeIndicatorView.
            timeIndicatorViewLeadingConstraint = timeIndicatorView.LeadingAnchor.ConstraintEqualTo(collectionViewContainer.LeadingAnchor, (nfloat)CurrentTimePosition + collectionViewLayout.TickWidth);
            timeIndicatorViewLeadingConstraint.Active = true;

            collectionView.TopAnchor.ConstraintEqualTo(headerScrollView.BottomAnchor).Active = true;
            // The grid ends DefaultTabBarHeight points above the container's bottom edge.
            collectionView.BottomAnchor.ConstraintEqualTo(collectionViewContainer.BottomAnchor, -MyTVConstants.Epg.DefaultTabBarHeight).Active = true;
            collectionView.LeadingAnchor.ConstraintEqualTo(collectionViewContainer.LeadingAnchor).Active = true;
            collectionView.TrailingAnchor.ConstraintEqualTo(collectionViewContainer.TrailingAnchor).Active = true;
        }

        /// <summary>
        /// Keeps the grid's vertical offset and takes the header's horizontal offset, so the two
        /// scroll together horizontally. It then moves the indicator to match.
        /// </summary>
        private void OnScrolled(object sender, EventArgs e)
        {
            collectionView.ContentOffset = new CGPoint(headerScrollView.ContentOffset.X, collectionView.ContentOffset.Y);
            UpdateTimeIndicatorView();
        }

        private void OnLoadCompleted(object sender, EventArgs e)
        {
            headerScrollView.Hidden = false;
            headerScrollView.UserInteractionEnabled = true;

            UpdateScrollPosition();
        }

        /// <summary>
        /// Scrolls the header so that the visible area starts a margin before the current time. The
        /// margin is 100 points, or twice the left safe-area inset when that inset is positive: an
        /// inset of 44 gives 88, so at position 5000 the target rect starts at 4912.
        /// </summary>
        private void UpdateScrollPosition()
        {
            var safeAreaPosition = 100;

            if (View.SafeAreaInsets.Left > 0)
            {
                safeAreaPosition = (int)(View.SafeAreaInsets.Left * 2);
            }

            var position = CurrentTimePosition - safeAreaPosition;
            
            headerScrollView.ScrollRectToVisible(new CGRect(position, 0, headerScrollView.Bounds.Width, headerScrollView.Bounds.Height), animated: true);
        }

        /// <summary>
        /// Indicator x equals the time position plus TickWidth minus the header's scroll offset, so
        /// it moves left as the content scrolls right. The timer parameter is there so the method
        /// matches the NSTimer callback signature.
        /// </summary>
        private void UpdateTimeIndicatorView(NSTimer t = null)
        {
            timeIndicatorViewLeadingConstraint.Constant = (nfloat)CurrentTimePosition + collectionViewLayout.TickWidth - headerScrollView.ContentOffset.X;
        }

        /// <summary>
        /// The ruler width follows the grid's content width, and the scroll runs again because the
        /// current-time position can only be reached once the content is wide enough.
        /// </summary>
        private void OnUpdateContentSize(object sender, CGSize e)
        {
            rulerViewWidthConstraint.Constant = e.Width;

            UpdateScrollPosition();
        }

        /// <summary>
        /// Looks in all calendars for an event that starts exactly when the programme starts,
        /// searching within the programme's start and stop window. If none exists, it makes a new
        /// event whose Url is the escaped start-date string, set only when that string forms a
        /// valid URI. In both cases the editor is then opened with the title and times taken from
        /// the programme.
        /// </summary>
        private void GetOrCreateEvent(Channel channel, Programme programme)
        {
            var newEvent = eventStore.EventsMatching(
                eventStore.PredicateForEvents(
                    (NSDate)programme.ToServiceModel().StartDateTime,
                    (NSDate)programme.ToServiceModel().StopDateTime,
                    eventStore.Calendars
                )
            ).FirstOrDefault(x => (DateTime)x.StartDate == programme.ToServiceModel().StartDateTime);

            if (newEvent is null)
            {
                newEvent = EKEvent.FromStore(eventStore);

                if (Uri.TryCreate(Uri.EscapeDataString(programme.ToServiceModel().StartDateTime.ToString()), UriKind.RelativeOrAbsolute, out Uri uri))
                {
                    newEvent.Url = uri;
                }
            }

            var viewController = EKEventEditViewController.Create(newEvent);

            viewController.EventStore = eventStore;
            viewController.Event.Title = programme.ToServiceModel().Title;
            viewController.Event.StartDate = (NSDate)programme.ToServiceModel().StartDateTime;
            viewController.Event.EndDate = (NSDate)programme.ToServiceModel().StopDateTime;
            // The programme's calendar is kept if the event already has one; otherwise the store's
            // default calendar for new events is used.
            viewController.Event.Calendar ??= eventStore.DefaultCalendarForNewEvents;

            // The editor reports back to Completed on this controller, which dismisses it.
            viewController.Delegate = this;

            viewController.ModalTransitionStyle = UIModalTransitionStyle.CoverVertical;

            ModalPresentationStyle = UIModalPresentationStyle.PageSheet;

            PresentViewController(viewController, true, null);
        }

        /// <summary>
        /// The static selected date is set only while the options alert is open, and it is cleared
        /// after the alert's task completes.
        /// </summary>
        private async void OnProgrammeClicked(object s, EPGGridProgrammeDecorator args)
        {
            EPGGridProgrammeItem.SelectedProgramDate = args.Programme.StartTime;
            await AlertService.ShowOptionsAlertAsync(MyTVLocalized.Epg_Options_Title);
            EPGGridProgrammeItem.SelectedProgramDate = null;
        }
    }
}
