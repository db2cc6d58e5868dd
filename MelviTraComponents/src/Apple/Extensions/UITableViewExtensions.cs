using MelviTra.Components.Constants;
using CoreGraphics;
using UIKit;

namespace MelviTra.Components.Apple.Extensions
{
    /// <summary>
    /// Table view counterparts of the collection view helpers. Each ShowEmptyMessage call is meant
    /// to be paired with RemoveEmptyMessage.
    /// </summary>
    public static class UITableViewExtensions
    {
        #region Methods

        /// <summary>
        /// Shows the empty message.
        /// </summary>
        /// <param name="tableView">Table view.</param>
        public static void ShowEmptyMessage(this UITableView tableView)
        {
           
        }

        /// <summary>
        /// Removes the empty message.
        /// </summary>
        /// <param name="tableView">Table view.</param>
        public static void RemoveEmptyMessage(this UITableView tableView)
        {
           
        }

        #endregion
    }
}
