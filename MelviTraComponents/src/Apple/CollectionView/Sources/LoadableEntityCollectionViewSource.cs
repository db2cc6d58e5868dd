/*
 * Extends the actionable source by overriding the will-display and display-ended cell callbacks,
 * each of which only calls the base implementation, so MvvmCross's own cell display handling,
 * commands and focus flag stay unchanged.
 */
using MelviTra.Contracts.Core.Entities;
using UIKit;
using Foundation;

namespace MelviTra.Components.Apple.CollectionView.Sources
{
    public class LoadableEntityCollectionViewSource : ActionableEntityCollectionViewSource
    {
        public override void WillDisplayCell(UICollectionView collectionView, UICollectionViewCell cell, NSIndexPath indexPath)
        {
            base.WillDisplayCell(collectionView, cell, indexPath);
        }

        public override void CellDisplayingEnded(UICollectionView collectionView, UICollectionViewCell cell, NSIndexPath indexPath)
        {
            base.CellDisplayingEnded(collectionView, cell, indexPath);
        }
    }
}
