/*
 * Standard MvvmCross table source for the playlist auto-reloading settings. Its hook for cells
 * about to appear defers to the base source.
 */
namespace MyTV.iOS.Views.AutoReloading
{
    using MvvmCross.Platforms.Ios.Binding.Views;

    using Foundation;


    using MyTV.iOS.Extensions;

    using UIKit;



    public class PlaylistAutoReloadingSettingsTableViewSource : MvxStandardTableViewSource
    {
        #region Methods

        public override void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
        {
            base.WillDisplay(tableView, cell, indexPath);
        }

        #endregion
    }
}
