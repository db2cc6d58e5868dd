/*
 * Action bar with a close button at the left and an aspect ratio button at the right. Each button
 * is square at the bar's height, and a tap runs its command when one is bound. On every layout
 * pass the background follows the frame's shape: clear when the frame is taller than it is wide or
 * square, and translucent white when it is wider than tall.
 */
using UIKit;
using Cirrious.FluentLayouts.Touch;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;

namespace MelviTra.Player.Apple.Views
{
    public partial class PlayerActionView : MvxView
    {
        // MARK: - View model commands

        public IMvxCommand CloseCommand { set; private get; }
        public IMvxCommand AspectRatioCommand { set; private get; }

        // MARK: - Overrides

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            // A square frame fails this test and takes the portrait layout.
            if (Frame.Width > Frame.Height)
            {
                LayoutForLandscape();
            }
            else
            {
                LayoutForPortrait();
            }
        }

        // MARK: - Public methods

        public void LayoutForPortrait()
        {
            BackgroundColor = UIColor.Clear;
        }

        public void LayoutForLandscape()
        {
            // ViewOpacity sets both the white level and the alpha.
            BackgroundColor = UIColor.FromWhiteAlpha(white: UIConstants.ViewOpacity, alpha: UIConstants.ViewOpacity);
        }

        // MARK: - Private methods

        private void Setup()
        {
            Alpha = UIConstants.ViewDefaultAlpha;

            SetupConstraints();
            SetupCloseButton();
            SetupAspectRatioButton();
        }

        private void SetupConstraints()
        {
            _closeButton.AtLeftTo(this, UIConstants.PaddingNone);
            _closeButton.Width().EqualTo().HeightOf(this);

            _aspectRatioButton.AtRightTo(this, UIConstants.PaddingNone);
            _aspectRatioButton.Width().EqualTo().HeightOf(this);
        }

        private void SetupCloseButton()
        {
            // Commands are read at tap time, so binding them after Setup still works; while they
            // are unbound a tap does nothing.
            _closeButton.TouchUpInside += (sender, args) => CloseCommand?.Execute();
        }

        private void SetupAspectRatioButton()
        {
            _aspectRatioButton.TouchUpInside += (sender, args) => AspectRatioCommand?.Execute();
        }
    }
}
