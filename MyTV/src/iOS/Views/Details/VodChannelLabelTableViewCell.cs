/*
 * Single-label detail cell whose binding override only calls the base implementation.
 */
using UIKit;
using MvvmCross.Binding.BindingContext;
using MelviTra.Components.Apple.TableView.Cells;

namespace MyTV.iOS.Views.Details
{
    public class VodChannelLabelTableViewCell : BaseSingleLabelTableViewCell
    {
        protected override void SetupBindings()
        {
            base.SetupBindings();
        }
    }
}
