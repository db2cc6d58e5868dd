/*
 * Keeps an MvvmCross observable list of decorated items in step with a source
 * ObservableCollection. The constructor fills the list by passing each source item through the
 * decoration function, then subscribes weakly to the source's change events. Each event is
 * replayed as range inserts, removals or a full rebuild at the matching positions, so that both
 * lists keep the same order. Dispose ends the subscription, and after that source changes are no
 * longer mirrored.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using MvvmCross.ViewModels;
using MvvmCross.WeakSubscription;
using static System.Math;

namespace MelviTra.Components.Core.Decorators
{
    public sealed class ObservableCollectionDecorator<TItem, TDecorator> : MvxObservableCollection<TDecorator>, IDisposable
    {
        private readonly ObservableCollection<TItem> observableCollection;
        private readonly Func<TItem, TDecorator> decoration;
        private MvxNotifyCollectionChangedEventSubscription collectionSubscription;

        public ObservableCollectionDecorator(ObservableCollection<TItem> observableCollection,
            Func<TItem, TDecorator> decoration
            )
        {
            this.observableCollection =
                observableCollection ?? throw new ArgumentNullException(nameof(observableCollection));
            this.decoration = decoration ?? throw new ArgumentNullException(nameof(decoration));
            AddRange(observableCollection.Select(decoration));
            // The subscription is weak, so the source collection does not keep this decorator
            // alive through its handler.
            collectionSubscription = observableCollection.WeakSubscribe(WrappedCollectionChanged);
        }

        private void WrappedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    // Clamping turns an unknown index of -1 into 0 and caps larger indexes at
                    // Count, which appends. For example, with Count 3 and an index of 5, the items
                    // are inserted at 3.
                    var startIndex = Clamp(e.NewStartingIndex, 0, Count);
                    InsertRange(startIndex, e.NewItems.OfType<TItem>().Select(decoration));
                    break;
                }
                case NotifyCollectionChangedAction.Remove:
                    RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                {
                    var startIndex = Clamp(e.NewStartingIndex, 0, Count);
                    // Replaced items are decorated again rather than reused.
                    RemoveRange(startIndex, e.OldItems.Count);
                    InsertRange(startIndex, e.NewItems.OfType<TItem>().Select(decoration));
                    break;
                }
                case NotifyCollectionChangedAction.Move:
                {
                    // Move reuses the existing decorated instances without calling decoration
                    // again. The old index is clamped so that the moved window fits: with Count 5,
                    // one item and an old index of 7, the window starts at 4.
                    var oldStartingIndex = Clamp(e.OldStartingIndex, 0, Count - e.OldItems.Count);
                    var startIndex = Clamp(e.NewStartingIndex, 0, Count - e.OldItems.Count + e.NewItems.Count);
                    var items = this.Skip(oldStartingIndex).Take(e.OldItems.Count).ToList();
                    RemoveRange(oldStartingIndex, e.OldItems.Count);
                    InsertRange(startIndex, items);
                    break;
                }
                case NotifyCollectionChangedAction.Reset:
                    // Reset events carry no items, so the list is rebuilt from the source's
                    // current contents.
                    Clear();
                    AddRange(observableCollection.Select(decoration));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e.Action));
            }
        }

        public void Dispose()
        {
            // Clearing the field makes a repeated Dispose call do nothing.
            collectionSubscription?.Dispose();
            collectionSubscription = null;
        }
    }
}
