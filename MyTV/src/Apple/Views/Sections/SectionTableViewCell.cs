/*
 * Subtitle table cell for a section. It runs the base subtitle cell's bindings.
 */
namespace MyTV.Apple.Views.Sections
{
    using MelviTra.Components.Apple.TableView.Cells;
    using MelviTra.Contracts.Apple;

    using Foundation;
    using SharedPCL.Extensions;

    using UIKit;

    public class SectionTableViewCell : BaseSubtitleTableViewCell
    {
        #region Methods

        protected override void SetupBindings()
        {
            base.SetupBindings();
        }

        #endregion
    }
}
