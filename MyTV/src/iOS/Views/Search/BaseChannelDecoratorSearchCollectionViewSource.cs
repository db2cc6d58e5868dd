/*
 * Collection source for channel search results. In box-set layout, it binds each search cell's
 * horizontal stack view to the matching result when the cell appears and unbinds its image when
 * the cell leaves. It also asks the view model for the next page when the second-to-last row comes
 * into view.
 */
using MelviTra.Components.Apple.CollectionView.Sources;
using UIKit;
using Foundation;
using MelviTra.ServiceModel.Core.Behaviours;
using MelviTra.ServiceModel.Core.Decorators;
using MyTV.Core.Decorators;
using System.Linq;
using MelviTra.ServiceModel.Core.Enums;
namespace MyTV.iOS.Views.Search
{
    public class BaseChannelDecoratorSearchCollectionViewSource : LoadableEntityCollectionViewSource
    {
        public override void WillDisplayCell(UICollectionView collectionView, UICollectionViewCell cell, NSIndexPath indexPath)
        {
            Setup();
            base.WillDisplayCell(collectionView, cell, indexPath); 
            if (cell is CollectionViewSearchBaseChannelDecoratorCell myCell)
            {
                if (SearchLayoutType == EnumRepositoryLayoutType.BOXSET)
                {
                    // The row indexes only the items whose exact type is
                    // SearchResultCardDecorator, so subclasses are skipped. A row past the end of
                    // this filtered list gives no item.
                    var currentItems = Repository.Items.Where(x => x.GetType() == typeof(SearchResultCardDecorator)).ToList();
                    var item = currentItems.ElementAtOrDefault(indexPath.Row) as BaseChannelDecorator;
                    
                    // Any exception while binding is discarded, including one for a missing item,
                    // and the cell is left as it is.
                    try
                    {
                        myCell.MovieDynamicHorizontalStackView.BindImageIfAvailable(item.ImageData, indexPath);
                        myCell.MovieDynamicHorizontalStackView.DataContext = item;
                    }
                    catch { }
                }

                // Paging fires at the second-to-last row while the repository reports more data;
                // with 20 items, showing row 18 requests the next page. The row is compared with
                // the full repository count, not with the box-set filtered list.
                if (indexPath.Row == Repository.Count-2 && Repository.HasNext)
                {
                    ViewModel.RequestMoreDataAsyncCommand.Execute();
                }
            }
        }
        
        public override void CellDisplayingEnded(UICollectionView collectionView, UICollectionViewCell cell, NSIndexPath indexPath)
        {
            base.CellDisplayingEnded(collectionView, cell, indexPath);
            if (cell is CollectionViewSearchBaseChannelDecoratorCell myCell)
            {
                if (SearchLayoutType == EnumRepositoryLayoutType.BOXSET)
                {
                    // The item is looked up the same way as in WillDisplayCell, so a row maps to
                    // the same result in both methods.
                    var currentItems = Repository.Items.Where(x => x.GetType() == typeof(SearchResultCardDecorator)).ToList();
                    var item = currentItems.ElementAtOrDefault(indexPath.Row) as BaseChannelDecorator;

                    try
                    {
                        // The image is unbound when the cell leaves the screen. Exceptions are
                        // swallowed here too, leaving the cell unchanged.
                        myCell.MovieDynamicHorizontalStackView.UnbindImageIfAvailable(item.ImageData, indexPath);
                        myCell.MovieDynamicHorizontalStackView.DataContext = item;
                    }
                    catch { }
                }
            }
        }

        private void Setup()
        {
        }
    }
}
