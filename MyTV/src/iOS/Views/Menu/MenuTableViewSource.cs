/*
 * Menu table source that inherits all of its behaviour from LoadableEntityTableViewSource.
 */
using MelviTra.Components.Apple.TableView.Cells;
using MelviTra.Components.Apple.TableView.Sources;
using UIKit;
using MelviTra.Components.ViewModels;

namespace MyTV.iOS.Views.Menu
{
    public class MenuTableViewSource : LoadableEntityTableViewSource
    {
    }
}
