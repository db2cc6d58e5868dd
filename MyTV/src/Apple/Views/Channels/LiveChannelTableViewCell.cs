/*
 * Table cell for a live channel that changes its look when it gains or loses focus through
 * IHighlightable. Focus and Unfocus change the same two views in opposite ways, then apply the
 * layout at once.
 */
namespace MyTV.Apple.Views.Channels
{
    using MelviTra.Components.Apple.TableView.Cells;
    using MelviTra.Contracts.Apple;

    using UIKit;

    public partial class LiveChannelTableViewCell : BaseMinimumHeightTableViewCell, IHighlightable
    {
        #region Methods

        public override void UpdateConstraints()
        {
            base.UpdateConstraints();
        }

        /// <summary>
        /// The highlight becomes fully opaque and the title turns white. LayoutIfNeeded applies any
        /// pending layout now rather than on the next layout pass.
        /// </summary>
        public void Focus()
        {
            this.highlightView.Alpha = 1;
            this.titleLabel.TextColor = UIColor.White;
            this.LayoutIfNeeded();
        }

        /// <summary>
        /// Hides the highlight (alpha 0) and sets the title to black at 70% opacity, which reverses
        /// Focus.
        /// </summary>
        public void Unfocus()
        {
            this.highlightView.Alpha = 0;
            this.titleLabel.TextColor = UIColor.Black.ColorWithAlpha(0.7f);
            this.LayoutIfNeeded();
        }

        protected virtual void Setup()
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
