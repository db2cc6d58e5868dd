using System.Linq;
using EventKit;
using Foundation;

namespace MyTV.iOS.Utils
{
    /// <summary>
    /// An event matches when the identifier appears anywhere inside its Notes text.
    /// </summary>
    public static class EventUtils
    {
        /// <summary>
        /// Search if an event is present in the users calendar
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public static bool SearchCalendarEvent(EKEventStore store, string identifier)
        {
            // A null or empty identifier returns false without querying the store.
            if (string.IsNullOrEmpty(identifier))
                return false;

            // The range around the current date in all calendars is searched, because a null calendar list
            // means every calendar. A null result counts as no events.
            return (store.EventsMatching(CurrentRangePredicate(store)) ?? new EKEvent[0])
                    .Where((EKEvent matched) => matched.Notes != null && matched.Notes.Contains(identifier)).Any();
        }

        // EventKit searches at most four years, so the range spans 730 days either side of now.
        private static NSPredicate CurrentRangePredicate(EKEventStore store)
        {
            const double span = 730.0 * 24 * 60 * 60;
            return store.PredicateForEvents(NSDate.FromTimeIntervalSinceNow(-span), NSDate.FromTimeIntervalSinceNow(span), null);
        }

        public static void RemoveEventByUrl(EKEventStore store, string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
                return;
            foreach (var calendarEvent in (store.EventsMatching(
                CurrentRangePredicate(store)) ?? new EKEvent[0])
                .Where((EKEvent matched) => matched.Notes != null && matched.Notes.Contains(identifier)))
            {
                // Each matching event is removed and committed at once. Any error from the removal
                // is discarded.
                store.RemoveEvent(calendarEvent, EKSpan.ThisEvent, true, out NSError _);
            }
        }
    }
}
