/*
 * Table source for the subtitle list. It styles each cell like the audio track source,
 * additionally forces a 50-point row frame, and lets subtitle cells adjust their check mark
 * constraints.
 */
using MelviTra.Player.Apple.TableViewCell.Integration.Shared;
using CoreGraphics;
using Foundation;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace Player.Apple.Shared.TableView.Sources
{
    public class SubtitlesTableViewSource : MvxStandardTableViewSource
    {
        public SubtitlesTableViewSource(UITableView tableView) : base(tableView) { }

        public override void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
        {
            cell.BackgroundColor = UIColor.Clear;
            tableView.SeparatorInset = UIEdgeInsets.Zero;
            cell.LayoutMargins = UIEdgeInsets.Zero;
            // Only the height is replaced with 50 points; the cell's X, Y and width are kept.
            cell.Frame = new CGRect(cell.Frame.X, cell.Frame.Y, cell.Frame.Width, 50);

            if (cell is SubtitlesTableViewCell subtitlesTableViewCell)
            {
                subtitlesTableViewCell.CheckMarkImageConstraints();
            }
        }
    }
}
