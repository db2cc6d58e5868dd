/*
 * Subtitle table cell for a TV series episode. It runs the base subtitle cell's bindings.
 */
namespace MyTV.Apple.Views.Channels
{
    using MelviTra.Components.Apple.TableView.Cells;
    using MelviTra.Contracts.Apple;

    using Foundation;

    using UIKit;

    public class TvSerieChannelEpisodeTableViewCell : BaseSubtitleTableViewCell
    {
        #region Methods

        protected override void SetupBindings()
        {
            base.SetupBindings();
        }

        #endregion
    }
}
