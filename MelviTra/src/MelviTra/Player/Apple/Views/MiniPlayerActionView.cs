/*
 * Mini player controls with a close button and a fullscreen button stacked at the trailing edge.
 * Each button's command is passed straight through to the button. Constraints are set up once,
 * while corner rounding, images and tint are applied again on every layout pass.
 */
using MelviTra.Player.Apple.Resources;
using MelviTra.Player.Apple.Resources.AppearanceWrappers.Button;
using MelviTra.Player.Apple.Resources.AppearanceWrappers.Image;
using MelviTra.ServiceModel.Core.Logging.Factory;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;
using MelviTra.Player.Apple.ViewModels;
using MelviTra.Player.iOS.Constants;

namespace MelviTra.Player.Apple.Views
{
    public partial class MiniPlayerActionView : MvxView
    {
        #region Properties

        /// <summary>
        /// Both command setters store into the buttons' NormalCommand, so binding a command here is
        /// what makes a tap run it.
        /// </summary>
        public IMvxCommand CloseCommand { set => this.quitButton.NormalCommand = value; }

        public IMvxCommand FullscreenCommand { set => this.fullscreenButton.NormalCommand = value; }

        #endregion
        #region Methods

        #region UI Events

        public override void LayoutSubviews()
        {
            // Styling runs on every layout pass rather than once, so it is reapplied whenever the
            // view lays out again.
            base.LayoutSubviews();
            this.SetupCloseButton();
            this.SetupFullscreenButton();
        }

        #endregion

        private void Setup()
        {
            this.SetupConstraints();
        }

        private void SetupConstraints()
        {
            // The highlighted background is an image made from a solid color: red for close and
            // light gray for fullscreen.
            this.quitButton.SetBackgroundImage(UIColor.Red.ToImage(), UIControlState.Highlighted);
            this.quitButton.TranslatesAutoresizingMaskIntoConstraints = false;
            // Close sits at the top trailing corner, and fullscreen sits directly below it on the
            // same trailing edge. Each is square because its width equals its height, and neither
            // height is fixed here.
            this.quitButton.TopAnchor.ConstraintEqualTo(this.TopAnchor).Active = true;
            this.quitButton.TrailingAnchor.ConstraintEqualTo(this.TrailingAnchor).Active = true;
            this.quitButton.WidthAnchor.ConstraintEqualTo(this.quitButton.HeightAnchor).Active = true;

            this.fullscreenButton.SetBackgroundImage(UIColor.LightGray.ToImage(), UIControlState.Highlighted);
            this.fullscreenButton.TranslatesAutoresizingMaskIntoConstraints = false;
            this.fullscreenButton.TopAnchor.ConstraintEqualTo(this.quitButton.BottomAnchor).Active = true;
            this.fullscreenButton.TrailingAnchor.ConstraintEqualTo(this.quitButton.TrailingAnchor).Active = true;
            this.fullscreenButton.WidthAnchor.ConstraintEqualTo(this.fullscreenButton.HeightAnchor).Active = true;
        }

        private void SetupCloseButton()
        {
            // ClipsToBounds makes the corner radius clip the highlighted background image as well.
            this.quitButton.Layer.CornerRadius = Common.Player.ButtonCornerRadiusSize;
            this.quitButton.ClipsToBounds = true;
            this.quitButton.SetImageFor(ApplicationImages.Close, UIControlState.Normal, material: true);
            this.quitButton.TintColor = UIColor.White;
        }

        private void SetupFullscreenButton()
        {
            this.fullscreenButton.Layer.CornerRadius = Common.Player.ButtonCornerRadiusSize;
            this.fullscreenButton.ClipsToBounds = true;
            this.fullscreenButton.SetImageFor(ApplicationImages.Expand, UIControlState.Normal, material: true);
            this.fullscreenButton.TintColor = UIColor.White;
        }

        #endregion
    }
}
