/*
 * Shows the live channel list as a table fed by a loadable table source bound to the view model's
 * channel decorators, with pull-to-refresh wired to the view model's refresh command and loading
 * flag. The constructor creates the event store and refresh control, and LoadView builds the table
 * and its source around them. The base ViewDidLoad then runs SetupBindings and SetupConstraints
 * against those objects, so that order must hold. It also acts as delegate for an EventKit event
 * editor and dismisses it whatever the result.
 */
using MelviTra.Components.Apple.TableView.Sources;
using MelviTra.Interfaces.Apple;
using MyTV.Apple.Extensions;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using Foundation;
using MvvmCross.Presenters.Attributes;
using MyTV.ServiceModel;
using System;
using UIKit;
using MelviTra.ViewModels.Core;
using System.Threading.Tasks;
using MyTV.Core.Localization;
using MyTV.Core.Helpers;
using MyTV.Core.Enums;
using MyTV.iOS.UIKit;
using MyTV.iOS;
using MyTV.iOS.Views.Channels;
using EventKit;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MvvmCross.Platforms.Ios.Presenters;
using MelviTra.Contracts.Core.Apple;
using MelviTra.Contracts.Apple;
using MvvmCross;
using MyTV.Apple.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MelviTra.Components.Apple.Shared.Helpers;
using MelviTra.Components.Apple.Shared.Sources.TableViews.Cells;
using MyTV.iOS.Cells;
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Platforms.Ios.Views;
using EventKitUI;
using MyTV.Core.Services.Apple;
using MelviTra.FileSystem.Apple;
using MyTV.Core.Constants;

namespace MyTV.Apple.Views.Channels
{
    /// <summary>
    /// Placed by the custom presenter inside LiveChannelsParentViewController as its channel-list
    /// inner view.
    /// </summary>
    [MyTV.Core.PresentationAttributes.InnerViewPresentation(ContainerViewType = typeof(LiveChannelsParentViewController), InnerViewType = MyTV.Core.Enums.InnerViewType.ChannelList)]
    public class LiveChannelsViewController
        : BaseChannelsViewController<LiveChannelsViewModel, LiveChannelDecorator>
        , IEKEventEditViewDelegate
        , IChildViewController
    {
        private readonly EKEventStore eventStore;

        /// <summary>
        /// Made in the constructor so it exists before LoadView attaches it to the table and before
        /// SetupBindings binds it.
        /// </summary>
        private readonly MvxUIRefreshControl refreshControl;

        private UITableView tableView;
        LoadableEntityTableViewSource tableViewSource;

        public override void LoadView()
        {
            // The bottom inset is the screen height minus CHANNELLIST_HEIGHT: with an 844-point
            // screen and a height of 300, the table gains 544 points of scroll room under its last
            // row.
            tableView = new UITableView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                AllowsSelection = true,
                RowHeight = UITableView.AutomaticDimension,
                SeparatorColor = UIColor.Clear,
                RefreshControl = refreshControl,
                ContentInset = new UIEdgeInsets(0, 0, (float)UIScreen.MainScreen.Bounds.Height - LimitsConstraits.CHANNELLIST_HEIGHT, 0)
            };

            tableViewSource = new LoadableEntityTableViewSource(tableView)
            {
                DeselectAutomatically = true,
            };
            tableView.Source = tableViewSource;

            // Registered as a child of this controller; SetupConstraints later pins its view to
            // that view's superview.
            AddChildViewController(tableViewSource.NoDataViewController);

            View = tableView;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            ViewModel.PropertyChanged += OnViewModelPropertyChanged;

            // Fades the background to white over 0.05 s; the task is not awaited, so ViewDidLoad
            // returns at once.
            UIView.AnimateAsync(0.05, () => View.BackgroundColor = UIColor.White);
        }

        public void Completed(EKEventEditViewController controller, EKEventEditViewAction action)
        {
            // Saved, cancelled and deleted results all take the default branch, which dismisses
            // the editor with animation.
            switch (action)
            {
                default:
                    DismissViewController(true, null);
                    break;
            }
        }

        public void WillShow()
        {

        }

        public void DidShow()
        {

        }

        protected override void SetupConstraints()
        {
            tableView.AutoPinEdgesToSuperviewEdges();
            tableViewSource.NoDataViewController.View.AutoPinEdgesToSuperviewEdges();
        }

        protected override void SetupBindings()
        {
            var set = this.CreateBindingSet<LiveChannelsViewController, LiveChannelsViewModel>();
            {
                set.Bind(tableViewSource).To(vm => vm.ChannelDecorators);
                set.Bind(tableViewSource).For(vm => vm.IsLoading).To(vm => vm.IsLoading);

                set.Bind(refreshControl).For(v => v.RefreshCommand).To(vm => vm.RefreshCommand);
                // IsLoading drives both the source's loading state and the spinner, so refreshing
                // ends when loading does.
                set.Bind(refreshControl).For(v => v.IsRefreshing).To(vm => vm.IsLoading);
            }
            set.Apply();
        }

        private void GetOrCreateEvent(ServiceModel.Channel channel, ServiceModel.Programme programme)
        {
            var calendarEvent = eventStore.GetOrStoreCalendarEvent(programme.ProgrammeId, !programme.Ended);
        }

        void OnViewModelPropertyChanged(object s, PropertyChangedEventArgs e)
        {
        }

        async void OnProgrammeUpdaterState(object s, LiveChannelDecorator args)
        {
            // s must be a LiveChannelSplitLayoutContainerView, because the as-cast yields null for
            // anything else and the call then throws.
            var callback = await (s as LiveChannelSplitLayoutContainerView).PerformUpdateState(args.CellRect());

            if (callback)
            {
                // Runs only after a successful update: reload the no-data view, wait 600 ms, then
                // select the current live channel if there is one, without awaiting that command.
                await tableViewSource.NoDataViewController.ReloadData();

                await Task.Delay(600);

                if (ViewModel.CurrentLiveEventChannel != null)
                {
                    ViewModel.SelectChannelCommand.ExecuteAsync(ViewModel.CurrentLiveEventChannel);
                }
            }
        }

        public LiveChannelsViewController()
            : base()
        {
            eventStore = new EKEventStore();
            refreshControl = new MvxUIRefreshControl();
        }
    }
}
