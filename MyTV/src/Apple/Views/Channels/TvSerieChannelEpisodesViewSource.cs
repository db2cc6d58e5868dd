/*
 * Table source for the episodes of a TV series channel. Before each reload it sets the section
 * header height callbacks to zero, so no section shows a header.
 */
namespace MyTV.Apple.Views.Channels
{
    using MelviTra.Components.Apple.TableView.Sources;

    using Foundation;

    using MyTV.Core.Decorators;
    using MelviTra.Components.Apple.TableView;

    public class TvSerieChannelEpisodesViewSource : LoadableEntityTableViewSource
    {
        #region Public Methods

        /// <summary>
        /// Setup runs before the base reload, so the zero-height header callbacks are in place when
        /// the table asks for section metrics during the reload.
        /// </summary>
        public override void ReloadTableData()
        {
            this.Setup();

            base.ReloadTableData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both the estimated and the actual header height return 0 for every section, whatever
        /// table is passed.
        /// </summary>
        private void Setup()
        {
            this.EstimatedHeightForHeaderFunc = (tableView, section) =>
                {
                    return 0;
                };

            this.GetHeightForHeaderFunc = (tableView, section) => 0;
        }

        #endregion
    }
}
