/*
 * Collection source for the downloads list that treats each section as one repository item.
 * Selecting a section whose item is a MultiItemHost with two or more children toggles its series
 * presentation. Any other selection is passed on as item 0 of that section.
 */
using MelviTra.Components.Apple.CollectionView.Cells;
using MelviTra.Components.Apple.CollectionView.Sources;
using MelviTra.ServiceModel.Core.Enums;
using UIKit;
using Foundation;
using MelviTra.Components.ViewModels;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;
using FFImageLoading;
using MelviTra.ServiceModel.Core.Decorators;
using System.Linq;
using MelviTra.ServiceModel.Core.Behaviours;

namespace MyTV.iOS.Views.Downloads
{
	public partial class MovieDownloadsCollectionViewSource : LoadableEntityCollectionViewSource
	{
		public bool Editing { set => ViewModel.EditingMode = value; }
		public event System.EventHandler<bool> EditingChanged;

		public override void WillDisplayCell(UICollectionView collectionView, UICollectionViewCell cell, NSIndexPath indexPath)
		{
			base.WillDisplayCell(collectionView, cell, indexPath);
		}

		public override void ItemSelected(UICollectionView collectionView, NSIndexPath indexPath)
		{
			// A null item list, or a section outside the repository's range, is ignored.
			if (Repository.Items != null && indexPath.Section >= 0 && indexPath.Section < Repository.Items.Count)
			{
				var decorator = Repository.Items[indexPath.Section];
				if (decorator is MultiItemHost host && host.Items.Count >= 2)
				{
					ToggleSeriesPresentation(indexPath, host);
				}
				else
				{
					// In edit mode EditingChanged is raised with true before the selection is
					// forwarded. For example, a tap on item 3 of section 2 reaches the base as
					// item 0 of section 2.
					if (ViewModel.EditingMode)
					{
						EditingChanged?.Invoke(this, true);
					}
					base.ItemSelected(collectionView, NSIndexPath.FromItemSection(0, indexPath.Section));
				}
			}
		}

		public override void CellDisplayingEnded(UICollectionView collectionView, UICollectionViewCell cell, NSIndexPath indexPath)
		{
			base.CellDisplayingEnded(collectionView, cell, indexPath);
		}
		
		public override void ReloadData()
		{
			Setup();
			base.ReloadData();
		}

		private void Setup()
		{
		}
	}
}
