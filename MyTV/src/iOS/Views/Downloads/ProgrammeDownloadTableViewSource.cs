/*
 * Table source for programme downloads. A reload refreshes the table and then checks whether
 * another page should load, but only when the scroll handler is enabled.
 */
using Foundation;
using MelviTra.Components.Apple.TableView.Cells;
using MelviTra.Components.Apple.TableView.Sources;
using UIKit;
using MyTV.Core.Decorators;
using MyTV.DataModel.UICardEntities;
namespace MyTV.iOS.Views.Downloads
{
    public class ProgrammeDownloadTableViewSource : LoadableEntityTableViewSource
    {
        public override void ReloadTableData()
        {
            TableView.ReloadData();

            if (EnableScrollHandler)
                CheckPaging();
        }
    }
}
