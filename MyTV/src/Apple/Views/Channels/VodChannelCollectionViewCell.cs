/*
 * Collection cell for a VOD channel, based on a cell that resizes on touch. Setup creates its
 * views before its bindings.
 */
namespace MyTV.Apple.Views.Channels
{
    using MelviTra.Components.Apple.CollectionView.Cells;
    using MelviTra.Contracts.Apple;

    using UIKit;

    public class VodChannelCollectionViewCell : ResizableOnTouchCollectionViewCell
    {
        #region Methods

        public override void UpdateConstraints()
        {
            base.UpdateConstraints();
        }

        /// <summary>
        /// The views are set up before the bindings, so each binding is created after the view it
        /// may attach to.
        /// </summary>
        private void Setup()
        {
            this.SetupViews();
            this.SetupBindings();
        }

        private void SetupViews()
        {
        }

        private void SetupBindings()
        {
        }

        #endregion
    }
}
