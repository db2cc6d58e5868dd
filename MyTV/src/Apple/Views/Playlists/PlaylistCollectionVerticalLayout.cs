/*
 * Vertical grid of 80-point cells with 10-point spacing and 20-point top and bottom insets.
 */
using CoreGraphics;
using UIKit;

namespace MyTV.Apple.Views.Playlists
{
    public class PlaylistCollectionVerticalLayout : UICollectionViewFlowLayout
    {
        /// <summary>
        /// Every metric is set again before base.PrepareLayout, so each layout pass uses these
        /// values.
        /// </summary>
        public override void PrepareLayout()
        {
            ItemSize = new CGSize(80, 80);
            SectionInset = new UIEdgeInsets(20, 0, 20, 0);
            MinimumInteritemSpacing = 10;
            MinimumLineSpacing = 10;
            ScrollDirection = UICollectionViewScrollDirection.Vertical;
            base.PrepareLayout();
        }
    }
}
