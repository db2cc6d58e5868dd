/*
 * Collection cell for the add-playlist entry. It responds to focus through IHighlightable by
 * switching its highlight, title colour and shadow, then applying the layout at once.
 */
namespace MyTV.Apple.Views.Playlists
{
    using MelviTra.Components.Apple.CollectionView.Cells;
    using MelviTra.Contracts.Apple;

    using UIKit;

    public partial class AddPlaylistCollectionViewCell : ResizableOnTouchCollectionViewCell, IHighlightable
    {
        #region Public Methods

        public override void UpdateConstraints()
        {
            base.UpdateConstraints();
        }

        /// <summary>
        /// Shows the highlight at full alpha, turns the title white and raises the shadow elevation
        /// to 100. LayoutIfNeeded then applies the changes straight away.
        /// </summary>
        public void Focus()
        {
            this.highlightView.Alpha = 1;
            this.titleLabel.TextColor = UIColor.White;
            this.SetShadowElevation(100);
            this.LayoutIfNeeded();
        }

        /// <summary>
        /// Reverses Focus: the highlight goes to alpha 0, the title to black at 70% opacity, and
        /// the shadow elevation is set to -1.
        /// </summary>
        public void Unfocus()
        {
            this.highlightView.Alpha = 0;
            this.titleLabel.TextColor = UIColor.Black.ColorWithAlpha(0.7f);
            this.SetShadowElevation(-1);
            this.LayoutIfNeeded();
        }

        #endregion

        #region Methods

        private void Setup()
        {
            this.SetupViews();
        }

        private void SetupViews()
        {
        }

        #endregion
    }
}
