/*
 * Fullscreen player view that adds a zapping view, a zapping anchor, an info panel and skip-show
 * views to the base fullscreen player. Setup starts the player, prepares live TV playback and sets
 * the layer frames. It then subscribes to notifications and finally builds the constraints. Layer
 * frames are set again on every layout pass, so they follow bounds changes such as rotation.
 * Several settings are exposed as set-only properties. The subviews and the anchor constraint are
 * exposed read-only to callers and can be set only inside the class.
 */
namespace MyTV.Apple.Views.Player
{
    using MelviTra.Player.Apple.Views;
    using MelviTra.Player.Extensions;
    using Foundation;

    using MyTV.Apple.Shared.Views.Zapping;
    using UIKit;

    public class MyTVFullscreenPlayerView : FullscreenPlayerView
    {
        #region Properties

        /// <summary>
        /// Write-only and private: only this class can assign the zapping view's leading
        /// constraint, and nothing can read it back.
        /// </summary>
        private NSLayoutConstraint ZappingViewLeadingConstant
        {
            set
            {
            }
        }

        public NSLayoutConstraint ZappingAnchorViewLeadingConstant { get; private set; }

        public MyTVZappingAnchorView ZappingAnchorView { get; private set; }

        public MyTVZappingView ZappingView { get; private set; }

        #endregion

        /// <summary>
        /// Write-only: callers can assign an info view height but cannot read it back through this
        /// property.
        /// </summary>
        public int InfoViewHeight
        {
            set
            {
            }
        }

        public MyTVPlayerInfoView PlayerInfoView { get; private set; }

        /// <summary>
        /// Set-only flag: callers set whether the info panel should show, and they cannot query it
        /// here.
        /// </summary>
        public bool ShouldShowInfoPanel
        {
            set
            {
            }
        }

        public bool ShouldShowZappingView
        {
            set
            {
            }
        }

        #region Public Methods

        /// <summary>
        /// ConfigureLayerFrames runs after base.LayoutSubviews, so the layer frames are computed
        /// from bounds the base layout has already settled.
        /// </summary>
        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            this.ConfigureLayerFrames();
        }

        public override void LayoutForPortrait()
        {
            base.LayoutForPortrait();
        }

        public override void LayoutForLandscape()
        {
            base.LayoutForLandscape();
        }

        protected override void VideoViewTapped(UIView sender)
        {
            base.VideoViewTapped(sender);

        }

        #endregion

        #region Methods

        /// <summary>
        /// The player is initialised before live TV setup and frame configuration. Notifications
        /// are subscribed after the frames exist. Constraints are built last, once everything
        /// before them is in place.
        /// </summary>
        private void Setup()
        {
            this.InitPlayer();
            this.SetupPlayerLiveTv();
            this.ConfigureLayerFrames();
            this.SubscribeToNotifications();

            this.SetupConstraints();
        }

        private void SetupZappingViewGestures()
        {
        }

        private void HandleTapGesture(UITapGestureRecognizer x)
        {
        }

        private void HandlePanGesture(UIPanGestureRecognizer x)
        {
        }

        private void SlideInZappingView()
        {
        }

        private void SlideOutZappingView()
        {
        }

        private void SetupConstraints()
        {
        }

        private void DoShowInfoPanel()
        {
        }

        private void ConfigureSkipShowViews()
        {
        }

        #endregion
    }
}
