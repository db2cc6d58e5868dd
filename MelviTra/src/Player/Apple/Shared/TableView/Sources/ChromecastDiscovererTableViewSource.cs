/*
 * Table source for the remote player list, using plain UITableViewCell rows. Before each cell
 * appears, it clears the styling insets and, on first display only, adds a light gray backing view
 * and a white check mark button.
 */
using MelviTra.ServiceModel.Core.Players.Models;
using CoreGraphics;
using Foundation;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace Player.Apple.Shared.TableView.Sources
{
    public class ChromecastDiscovererTableViewSource : MvxSimpleTableViewSource
    {
        public ChromecastDiscovererTableViewSource(UITableView tableView) : base(tableView, typeof(UITableViewCell)) { }

        /// <summary>
        /// The tag value only marks cells that are already decorated.
        /// </summary>
        private const int CheckButtonTag = 7301;

        public override void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
        {
            cell.BackgroundColor = UIColor.Clear;
            tableView.SeparatorInset = UIEdgeInsets.Zero;
            cell.LayoutMargins = UIEdgeInsets.Zero;

            // Reused cells keep their added subviews, so this check stops a second backing view
            // and button from being stacked onto the same cell.
            if (cell.ViewWithTag(CheckButtonTag) != null)
                return;

            // The backing view takes the cell's frame as it is at this moment and is inserted at
            // index 0, behind the cell's other subviews.
            var wideView = new UIView(cell.Frame);
            wideView.BackgroundColor = UIColor.LightGray;
            cell.InsertSubview(wideView, 0);

            var checkButton = new UIButton();
            checkButton.TranslatesAutoresizingMaskIntoConstraints = false;
            checkButton.Tag = CheckButtonTag;
            checkButton.ContentMode = UIViewContentMode.ScaleAspectFit;
            checkButton.TintColor = UIColor.White;
            checkButton.SetTitle("✓", UIControlState.Normal);
            checkButton.TitleLabel.Font = UIFont.SystemFontOfSize(22);
            checkButton.SetTitleColor(UIColor.White, UIControlState.Normal);
            cell.Add(checkButton);
            // The button is added to the cell but anchored to the ContentView. It is 40 by 40
            // points, 12 points in from the trailing edge and vertically centered.
            checkButton.TrailingAnchor.ConstraintEqualTo(cell.ContentView.TrailingAnchor, -12).Active = true;
            checkButton.CenterYAnchor.ConstraintEqualTo(cell.ContentView.CenterYAnchor).Active = true;
            checkButton.WidthAnchor.ConstraintEqualTo(40).Active = true;
            checkButton.HeightAnchor.ConstraintEqualTo(40).Active = true;
        }
    }
}
