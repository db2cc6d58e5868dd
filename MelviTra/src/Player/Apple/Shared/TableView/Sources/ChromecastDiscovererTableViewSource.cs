using MelviTra.ServiceModel.Core.Players.Models;
using CoreGraphics;
using Foundation;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace Player.Apple.Shared.TableView.Sources
{
    public class ChromecastDiscovererTableViewSource : MvxSimpleTableViewSource
    {
        /// <summary>
        /// Every row uses a plain UITableViewCell.
        /// </summary>
        public ChromecastDiscovererTableViewSource(UITableView tableView) : base(tableView, typeof(UITableViewCell)) { }

        private const int CheckButtonTag = 7301;

        public override void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
        {
            cell.BackgroundColor = UIColor.Clear;
            tableView.SeparatorInset = UIEdgeInsets.Zero;
            cell.LayoutMargins = UIEdgeInsets.Zero;

            if (cell.ViewWithTag(CheckButtonTag) != null)
                return;

            var wideView = new UIView(cell.Frame);
            wideView.BackgroundColor = UIColor.LightGray;
            cell.InsertSubview(wideView, 0);

            // The button is added to the cell itself but constrained against its ContentView, so
            // both must share one hierarchy.
            var filterButton = new UIButton();
            filterButton.TranslatesAutoresizingMaskIntoConstraints = false;
            filterButton.Tag = CheckButtonTag;
            filterButton.ContentMode = UIViewContentMode.ScaleAspectFit;
            filterButton.TintColor = UIColor.White;
            filterButton.SetTitle("✓", UIControlState.Normal);
            filterButton.TitleLabel.Font = UIFont.SystemFontOfSize(22);
            filterButton.SetTitleColor(UIColor.White, UIControlState.Normal);
            cell.Add(filterButton);
            // Places the check button 12 points in from the content view's trailing edge, centered
            // vertically, at a fixed 40 by 40 points.
            filterButton.TrailingAnchor.ConstraintEqualTo(cell.ContentView.TrailingAnchor, -12).Active = true;
            filterButton.CenterYAnchor.ConstraintEqualTo(cell.ContentView.CenterYAnchor).Active = true;
            filterButton.WidthAnchor.ConstraintEqualTo(40).Active = true;
            filterButton.HeightAnchor.ConstraintEqualTo(40).Active = true;
        }
    }
}
