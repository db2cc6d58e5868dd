/*
 * Table source for the audio track list. Before each cell appears, it clears the cell background,
 * removes separator and margin insets, and lets subtitle cells adjust their check mark
 * constraints.
 */
using MelviTra.Player.Apple.TableViewCell.Integration.Shared;
using CoreGraphics;
using Foundation;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace Player.Apple.Shared.TableView.Sources
{
    public class AudioTracksTableViewSource : MvxStandardTableViewSource
    {
        public AudioTracksTableViewSource(UITableView tableView) : base(tableView) { }

        public override void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
        {
            cell.BackgroundColor = UIColor.Clear;
            tableView.SeparatorInset = UIEdgeInsets.Zero;
            cell.LayoutMargins = UIEdgeInsets.Zero;

            // Only cells of type SubtitlesTableViewCell get the check mark adjustment; other cells
            // keep just the styling above.
            if (cell is SubtitlesTableViewCell subtitlesTableViewCell)
            {
                subtitlesTableViewCell.CheckMarkImageConstraints();
            }
        }
    }
}
