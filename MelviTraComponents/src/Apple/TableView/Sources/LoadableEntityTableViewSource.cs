using MelviTra.Components.Apple.TableView.Cells;
using MelviTra.Components.Constants;
using CoreGraphics;
using CoreMedia;
using Foundation;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MelviTra.Components.Apple.TableView.Sources
{
    /// <summary>
    /// Loadable entity table view source
    /// </summary>
    public class LoadableEntityTableViewSource : ActionableTableViewSource
    {
        #region Fields

        /// <summary>
        /// Should scale on focus
        /// </summary>
        bool shouldScaleOnFocus;

        #endregion

        #region Properties

        /// <summary>
        /// Sets a value indicating whether this
        /// <see cref="MelviTra.Components.Apple.TableView.Sources.LoadableEntityTableViewSource"/> should scale
        /// on focus
        /// </summary>
        /// <value><c>true</c> if should scale on focus; otherwise, <c>false</c></value>
        public bool ShouldScaleOnFocus { set => shouldScaleOnFocus = value; }

        #endregion

        #region Methods

        /// <summary>
        /// Will display
        /// </summary>
        /// <param name="tableView">Table view</param>
        /// <param name="cell">Cell</param>
        /// <param name="indexPath">Index path</param>
        public override void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
        {
            // Forwards unchanged to the base, so cells are displayed the same way as in
            // ActionableTableViewSource.
            base.WillDisplay(tableView, cell, indexPath);
        }

        /// <summary>
        /// Cell displaying ended
        /// </summary>
        /// <param name="tableView">Table view</param>
        /// <param name="cell">Cell</param>
        /// <param name="indexPath">Index path</param>
        public override void CellDisplayingEnded(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
        {
            // Forwards unchanged to the base. No cell state is reset here when a cell leaves the
            // screen.
            base.CellDisplayingEnded(tableView, cell, indexPath);
        }

        /// <summary>
        /// Raises the did update focus event
        /// </summary>
        /// <param name="tableView">Table view</param>
        /// <param name="context">Context</param>
        /// <param name="coordinator">Coordinator</param>
        public override void DidUpdateFocus(UITableView tableView, UITableViewFocusUpdateContext context, UIFocusAnimationCoordinator coordinator)
        {
            // Forwards unchanged to the base. The ShouldScaleOnFocus setting has no effect within
            // this override.
            base.DidUpdateFocus(tableView, context, coordinator);
        }

        #endregion
    }
}
