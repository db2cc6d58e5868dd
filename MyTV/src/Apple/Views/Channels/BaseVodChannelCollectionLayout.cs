/*
 * Sizes the items of a VOD channel flow layout from the collection view's current width. It
 * recomputes on every layout preparation, so a change in bounds resizes the cells.
 */
using CoreGraphics;
using Foundation;
using MyTV.Core.Constants;
using UIKit;

namespace MyTV.Apple.Views.Channels
{
    public abstract class BaseVodChannelCollectionLayout
       : UICollectionViewFlowLayout
    {
        public override void PrepareLayout()
        {
            // With width 375, padding 10 and 3 cells: (375 − 20) / 3 = 118.3. Items are then 108.3
            // wide and 168.3 tall, or 103.3 tall when scrolling horizontally.
            var cellWidth = (CollectionView.Bounds.Width - (VodCollectionViewConstants.CollectionViewPadding * 2)) / VodCollectionViewConstants.CollectionViewNumOfCells;
            ItemSize = new CGSize(cellWidth - VodCollectionViewConstants.CollectionViewPadding, ScrollDirection == UICollectionViewScrollDirection.Vertical ? cellWidth + 50 : cellWidth - 15);
            // Padding on both sides matches the two paddings taken off the width when computing
            // cellWidth.
            SectionInset = new UIEdgeInsets(0, VodCollectionViewConstants.CollectionViewPadding, 0, VodCollectionViewConstants.CollectionViewPadding);
        }
    }
}
