/*
 * Shows live-search results as a full-screen table and, when a channel is picked, offers to put
 * that channel's current programme into the device calendar. LoadView builds the table,
 * ViewDidLoad pins it and binds it to the view model's channel decorators, and DidShow wires the
 * view model's filter and channel-selected hooks. A selection first asks for calendar access, then
 * needs a current programme, then asks the user to confirm. On yes, GetOrCreateEvent searches the
 * coming day's events for a match and, only when none is found, opens the system event editor,
 * which Completed dismisses.
 */
namespace MyTV.iOS.Views.Search
{
    using MelviTra.Components.iOS.Controllers;
    using MelviTra.Components.Apple.TableView.Sources;
    using MelviTra.Contracts.Apple;
    using MelviTra.DeviceInfo.iOS;
    using CoreGraphics;
    using System;
    using System.Linq;
    using EventKit;
    using EventKitUI;
    using Foundation;
    using MvvmCross.Platforms.Ios.Binding.Views;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Core.ViewModels;
    using UIKit;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MyTV.Core.Decorators;
    using MelviTra.Contracts.Core.Components;
    using MyTV.ServiceModel;
    using System.Collections.Generic;

    /// <summary>
    /// Acts as its own event-editor delegate, so the editor it presents reports back through
    /// Completed.
    /// </summary>
    public class LiveSearchViewController : MvxViewController<LiveSearchViewModel>, IChildViewController, IEKEventEditViewDelegate
    {
        private UITableView tableView;

        /// <summary>
        /// One store serves the access request, the event search and the new event, so the editor
        /// edits an event belonging to the same store it was handed.
        /// </summary>
        private readonly EKEventStore eventStore = new EKEventStore();

        public override void LoadView()
        {
            base.LoadView();

            ITheme theme = this.Theme();
            this.View.BackgroundColor = theme.ColorBackground;

            this.tableView = new UITableView();
            this.tableView.TranslatesAutoresizingMaskIntoConstraints = false;
            this.tableView.BackgroundColor = theme.ColorBackground;
            this.tableView.AccessibilityIdentifier = "LiveSearchView_TableView";
            // The existing delegate and data source are cleared before the bind helpers attach
            // their own.
            this.tableView.WeakDelegate = null;
            this.tableView.DataSource = null;
            this.tableView.BindDelegate();
            this.tableView.BindDataSource();
            // Cell, header and footer types are registered under their keys so the bound source
            // can dequeue them by those keys.
            this.tableView.RegisterNibForCellReuse(LiveSearchTableViewCell.Nib, LiveSearchTableViewCell.Key);
            this.tableView.RegisterClassForHeaderFooterViewReuse(typeof(DefaultTableViewSectionHeader), DefaultTableViewSectionHeader.Key);
            this.tableView.RegisterClassForHeaderFooterViewReuse(typeof(DefaultTableViewSectionFooter), DefaultTableViewSectionFooter.Key);
            this.View.AddSubview(this.tableView);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Constraints need the table that LoadView created, and bindings need the constraints'
            // view hierarchy, so these run after base.ViewDidLoad.
            this.SetupConstraints();
            this.SetupBindings();
        }

        public void WillShow()
        {
        }

        public void DidShow()
        {
            // A handler is attached only when none is set, so showing the view again does not
            // stack a second subscription.
            if (this.ViewModel.Title.Filter == null)
            {
                this.ViewModel.Title.Filter += this.ViewModel.FilterCommand.Execute;
            }

            // Same single-subscription rule: a second DidShow leaves the existing selection
            // handler in place.
            if (this.ViewModel.ChannelTable.ChannelSelected == null)
            {
                // Method to add a programme to the users calendar
                this.ViewModel.ChannelTable.ChannelSelected += async delegate (object s, LiveChannelDecorator args)
                {
                    // Request access
                    var result = await this.eventStore.RequestAccessAsync(EKEntityType.Event);

                    // Item1 of the access result is the granted flag; when it is false the user
                    // gets an alert and nothing else happens.
                    if (!result.Item1)
                    {
                        var controller = UIAlertController.Create("Access Denied", "This app does not have permission to edit the users calendar", UIAlertControllerStyle.Alert);
                        controller.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, null));

                        this.PresentViewController(controller, true, null);
                        return;
                    }

                    // The selection carries a decorator; the channel entity and its programme on
                    // air now are taken from its model.
                    var channel = args.Model.Entity;
                    var programme = channel.CurrentProgram;

                    if (programme == null)
                    {
                        var controller = UIAlertController.Create("Cannot add to calendar", "There is no programme available which could be added to the users calendar", UIAlertControllerStyle.Alert);
                        controller.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, null));

                        this.PresentViewController(controller, true, null);
                        return;
                    }

                    // Prompt to save the programme in the users calendar
                    var alertController = UIAlertController.Create(programme.Title, "Add this programme to your calendar?", UIAlertControllerStyle.Alert);

                    // Only the Yes action goes on to the calendar; No just closes the alert.
                    var saveAction = UIAlertAction.Create("Yes", UIAlertActionStyle.Default, (action) =>
                    {
                        this.GetOrCreateEvent(channel, programme);
                    });
                    alertController.AddAction(saveAction);

                    var cancelAction = UIAlertAction.Create("No", UIAlertActionStyle.Default, null);
                    alertController.AddAction(cancelAction);

                    this.PresentViewController(alertController, true, null);
                };
            }
        }

        /// <summary>
        /// Called by the event editor when the user saves, cancels or deletes; the editor is
        /// dismissed whichever action it reports.
        /// </summary>
        public void Completed(EKEventEditViewController controller, EKEventEditViewAction action)
        {
            controller.DismissViewController(true, null);
        }


        private void SetupConstraints()
        {
            this.View.AddConstraints(new[]
            {
                this.tableView.AtTopOf(this.View, 0),
                this.tableView.AtLeadingOf(this.View, 0),
                this.tableView.AtTrailingOf(this.View, 0),
                this.tableView.AtBottomOf(this.View, 0),
            });
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet();

            // Table rows come from the view model's ChannelDecorators, and the whole view model is
            // also handed to the table through the ViewModel binding.
            set.Bind(this.tableView).For(ios => ios.BindEntities()).To(vm => vm.ChannelDecorators);
            set.Bind(this.tableView).For("ViewModel").To(vm => vm);

            set.Apply();
        }

        /// <summary>
        /// Looks for an existing calendar event for this programme in the window from now until the
        /// start of the next local day, and only when none exists builds one and opens the system
        /// editor so the user can review and save it.
        /// </summary>
        private void GetOrCreateEvent(Channel channel, Programme programme)
        {
            // Get the start of the next day
            var day = DateTime.Now.AddDays(1);
            // Time is truncated to midnight and then converted to UTC: at 15:30 local time on some
            // day, this yields midnight at the start of the following local day, expressed in UTC.
            day = new DateTime(day.Year, day.Month, day.Day).ToUniversalTime();

            // Create a predicate to match all the events we are interested in - in this case, all events in the next day
            var predicate = this.eventStore.PredicateForEvents(DateTime.UtcNow.ToNSDate(), day.ToNSDate(), null);
            var events = this.eventStore.EventsMatching(predicate);

            // A match needs the same title and a start that, shifted by the event's time-zone
            // offset, equals programme.Start; an event starting at 18:00 UTC in a zone 3600
            // seconds ahead gives 19:00 and matches a programme starting at 19:00.
            var calendarEvent = events.ToList().FirstOrDefault(x => x.Title == programme.Title && x.StartDate.ToDateTime().AddSeconds(x.TimeZone.GetSecondsFromGMT) == programme.Start);

            // When a matching event is found, no editor is shown and the user gets no further
            // feedback.
            if (calendarEvent == null)
            {
                var newEvent = EKEvent.FromStore(this.eventStore);
                newEvent.StartDate = programme.Start.ToNSDate();
                newEvent.EndDate = programme.Stop.ToNSDate();
                newEvent.Title = programme.Title;
                newEvent.Notes = programme.Description;
                // The event link is the channel's first stream URI; First() throws when StreamURIs
                // is empty.
                newEvent.Url = new NSUrl(channel.StreamURIs.First().Value);

                var alarms = new List<EKAlarm>();
                // A single alarm fires at the programme's start time.
                alarms.Add(EKAlarm.FromDate(newEvent.StartDate));
                newEvent.Alarms = alarms.ToArray();
                newEvent.Calendar = this.eventStore.DefaultCalendarForNewEvents;

                // The editor is given the shared store and this controller as delegate, so
                // Completed can dismiss it.
                var viewController = new EKEventEditViewController
                {
                    EventStore = this.eventStore,
                    Event = newEvent,
                    WeakEditViewDelegate = this
                };

                this.PresentViewController(viewController, true, null);
            }
        }
    }
}
