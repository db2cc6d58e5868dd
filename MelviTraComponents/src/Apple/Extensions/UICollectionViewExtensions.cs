using UIKit;
using CoreGraphics;
using Foundation;

namespace MelviTra.Components.Apple.Extensions
{
	/// <summary>
	/// Extension methods that pair showing and removing an empty-list message on a collection view,
	/// matching the table view helpers.
	/// </summary>
	public static class UICollectionViewExtensions
	{
        /// <summary>
        /// Shows the empty message.
        /// </summary>
        /// <param name="collectionView">Collection view.</param>
        public static void ShowEmptyMessage(this UICollectionView collectionView)
		{

		}

        /// <summary>
        /// Removes the empty message.
        /// </summary>
        /// <param name="collectionView">Collection view.</param>
        public static void RemoveEmptyMessage(this UICollectionView collectionView)
		{
           
		}
	}
}
