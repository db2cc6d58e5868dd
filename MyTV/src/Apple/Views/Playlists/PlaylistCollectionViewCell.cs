/*
 * Collection cell for a single playlist, with focus handling that matches the add-playlist cell.
 * Focus and Unfocus switch the highlight, title colour and shadow elevation between two fixed
 * states. Setup creates its views and then its bindings.
 */
namespace MyTV.Apple.Views.Playlists
{
    using MelviTra.Components.Apple.CollectionView.Cells;
    using MelviTra.Contracts.Apple;
    using FFImageLoading;
    using FFImageLoading.Transformations;

    using Foundation;

    using MvvmCross.Platforms.Ios.Binding;

    using MyTV.Apple.Views.EPG;
    using MyTV.Backend.Enums;
    using MyTV.Core.Decorators;
    using MyTV.iOS.Extensions;

    using UIKit;

    public partial class PlaylistCollectionViewCell : ResizableOnTouchCollectionViewCell, IHighlightable
    {
        #region Methods

        public override void UpdateConstraints()
        {
            base.UpdateConstraints();
        }

        /// <summary>
        /// Gaining focus makes the highlight opaque, turns the title white and sets the shadow
        /// elevation to 100, then lays out immediately so the change shows without waiting for the
        /// next pass.
        /// </summary>
        public void Focus()
        {
            this.highlightView.Alpha = 1;
            this.titleLabel.TextColor = UIColor.White;
            this.SetShadowElevation(100);
            this.LayoutIfNeeded();
        }

        /// <summary>
        /// Losing focus restores the resting state: the highlight is hidden, the title is black at
        /// 0.7 alpha and the elevation is -1.
        /// </summary>
        public void Unfocus()
        {
            this.highlightView.Alpha = 0;
            this.titleLabel.TextColor = UIColor.Black.ColorWithAlpha(0.7f);
            this.SetShadowElevation(-1);
            this.LayoutIfNeeded();
        }

        /// <summary>
        /// SetupViews runs before SetupBindings, so the bindings are created after the views they
        /// may target.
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
