/*
 * Live search table source that inherits all of its behaviour from LoadableEntityTableViewSource
 * unchanged.
 */
using Foundation;
using UIKit;
using MelviTra.Components.Apple.TableView.Cells;
using MelviTra.Components.Apple.TableView.Sources;
using MelviTra.ServiceModel.Core.Decorators;

namespace MyTV.iOS.Views.Search
{
	public class LiveSearchTableViewSource : LoadableEntityTableViewSource
    {
    }
}
