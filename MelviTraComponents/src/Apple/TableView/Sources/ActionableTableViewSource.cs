using System;
using System.Linq;
using System.Threading.Tasks;
using CoreGraphics;
using Foundation;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

#pragma warning disable CS4014

namespace MelviTra.Components.Apple.TableView.Sources
{
    /// <summary>
    /// Actionable table view source
    /// </summary>
    public partial class ActionableTableViewSource : MvxSimpleTableViewSource
    {
        #region Fields

        /// <summary>
        /// Delete row actions
        /// </summary>
        UITableViewRowAction[] deleteRowActions;

        /// <summary>
        /// More row actions
        /// </summary>
        UITableViewRowAction[] moreRowActions;

        /// <summary>
        /// Dragging started command
        /// </summary>
        IMvxCommand draggingStartedCommand;

        /// <summary>
        /// Dragging ended command
        /// </summary>
        IMvxCommand draggingEndedCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Sets the delete row command
        /// </summary>
        /// <value>The delete row command</value>
        public IMvxCommand DeleteRowCommand
        {
            // The assigned command is not kept. The swipe action calls DeleteRowAsync, which runs
            // the base DeleteCommand.
            set => deleteRowActions = new[]
{
    new UITableViewRowAction(UITableViewRowActionStyle.Destructive,
        "Delete", (action, path) => DeleteRowAsync(action, path))
};
        }

        /// <summary>
        /// Sets the more row command
        /// </summary>
        /// <value>The more row command</value>
        public IMvxCommand MoreRowCommand
        {
            // As with delete, the value is not stored. The More action calls MoreRowAsync, which
            // runs the base MoreCommand.
            set => moreRowActions = new[]
            {
                new UITableViewRowAction(UITableViewRowActionStyle.Normal, "More",
                    (action, path) => MoreRowAsync(action, path))
            };
        }

        /// <summary>
        /// Sets the dragging started command
        /// </summary>
        /// <value>The dragging started command</value>
        public IMvxCommand DraggingStartedCommand { set => draggingStartedCommand = value; }

        /// <summary>
        /// Sets the dragging ended command
        /// </summary>
        /// <value>The dragging ended command</value>
        public IMvxCommand DraggingEndedCommand { set => draggingEndedCommand = value; }

        #endregion

        #region Methods

        /// <summary>
        /// Commits the editing style
        /// </summary>
        public override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath)
        {
            // Guards against a stale index path, because ElementAt past the end throws. Count()
            // enumerates the whole items source on each call.
            if (indexPath == null
                || indexPath.Row >= ItemsSource.Count())
                return;

            switch (editingStyle)
            {
                case UITableViewCellEditingStyle.Delete:
                    // The command runs on the main thread, inside the table view callback. If
                    // DeleteCommand is null, nothing happens.
                    DeleteCommand?.Execute(ItemsSource.ElementAt(indexPath.Row));
                    break;

                // Only the Delete editing style triggers a command.
                case UITableViewCellEditingStyle.None:
                case UITableViewCellEditingStyle.Insert:
                default:
                    break;
            }
        }

        /// <summary>
        /// Dragging started
        /// </summary>
        public override void DraggingStarted(UIScrollView scrollView)
        {
            base.DraggingStarted(scrollView);

            // Fire and forget: this method never waits for the command to finish.
            Task.Factory.StartNew(() => draggingStartedCommand?.Execute(true));
        }

        /// <summary>
        /// Dragging ended
        /// </summary>
        public override void DraggingEnded(UIScrollView scrollView, bool willDecelerate)
        {
            base.DraggingEnded(scrollView, willDecelerate);

            // Both drag commands receive true. The bound command, not the argument, tells a drag
            // start from a drag end.
            Task.Factory.StartNew(() => draggingEndedCommand?.Execute(true));
        }

        #endregion

        /// <summary>
        /// Deletes the row
        /// </summary>
        /// <param name="action">Action</param>
        /// <param name="path">Path</param>
        void DeleteRowAsync(UITableViewRowAction action, NSIndexPath path)
        {
            // The row is checked again on the main thread, right before the command runs there,
            // so the rows cannot change in between.
            if (path == null || path.Row >= ItemsSource.Count())
                return;

            DeleteCommand?.Execute(ItemsSource.ElementAt(path.Row));
        }

        /// <summary>
        /// Runs the more action on the row
        /// </summary>
        /// <param name="action">Action</param>
        /// <param name="path">Path</param>
        async void MoreRowAsync(UITableViewRowAction action, NSIndexPath path)
        {
            await Task.Factory.StartNew(() =>
            {
                // Same recheck as in DeleteRowAsync, made when the task runs.
                if (path == null || path.Row >= ItemsSource.Count())
                    return;

                // Not awaited either. If MoreCommand is null, nothing happens.
                Task.Factory.StartNew(() => MoreCommand?.Execute(ItemsSource.ElementAt(path.Row)));
            });
        }
    }
}
