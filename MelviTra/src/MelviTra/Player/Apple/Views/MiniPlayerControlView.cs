/*
 * Compact play/pause strip for the mini player. A square play/pause button fills the view's height
 * at its left edge, a tap runs PlayPauseCommand, and IsPlaying swaps the button image. An attached
 * slider receives the stored seekability whichever of the two is set first, and the layout step
 * hides the slider.
 */
using UIKit;
using Foundation;
using Cirrious.FluentLayouts.Touch;
using CoreGraphics;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Commands;

namespace MelviTra.Player.Apple.Views
{
    public partial class MiniPlayerControlView : MvxView
    {
        public PlayerSliderView SliderView
        {
            set
            {
                // Assigning a slider adds it as a subview pinned to the bottom edge and applies
                // the current _isSeekable value, so IsSeekable may be set before the slider
                // exists.
                _sliderView = value;

                SetupSliderView();
            }
        }

        // MARK: - View model commands

        public IMvxCommand PlayPauseCommand { set; private get; }

        // MARK: - Public properties

        public bool IsSeekable
        {
            set
            {
                _isSeekable = value;

                if (_sliderView != null)
                {
                    _sliderView.Slider.UserInteractionEnabled = value;
                }
            }
        }

        public bool IsPlaying
        {
            set
            {
                // The image is looked up in the app bundle by name on every set; true shows the
                // pause icon because playback is running.
                _playPauseButton.SetImage(UIImage.FromBundle(value ? PlayerImageName.Pause : PlayerImageName.Play), UIControlState.Normal);
            }
        }

        // MARK: - Private properties

        private bool _isSeekable = true;
        private PlayerSliderView _sliderView;

        // MARK: - Private methods

        private void Setup()
        {
            Alpha = UIConstants.ViewDefaultAlpha;

            SetupPlayPauseButton();
        }

        private void SetupConstraints()
        {
            // Configure play pause button
            _playPauseButton.AtLeftTo(this, UIConstants.PaddingNone);
            _playPauseButton.AtTopTo(this, UIConstants.PaddingNone);
            _playPauseButton.AtBottomTo(this, UIConstants.PaddingNone);
            // Width equal to this view's height makes the button square, and required horizontal
            // compression resistance stops that width from shrinking when space is tight.
            _playPauseButton.Width().EqualTo().HeightOf(this);
            _playPauseButton.SetContentCompressionResistancePriority(UIConstants.ControlStatePriorityRequired, UILayoutConstraintAxis.Horizontal);

            // If slider was configured
            if (_sliderView != null)
            {
                // Hide slider since we are mini
                _sliderView.Hidden = true;
            }
        }

        private void SetupPlayPauseButton()
        {
            // The command is read at tap time, so it can be bound after setup; while it is null a
            // tap does nothing.
            _playPauseButton.TouchUpInside += (sender, args) => PlayPauseCommand?.Execute();
        }

        private void SetupSliderView()
        {
            AddSubview(_sliderView);

            _sliderView.AtBottomTo(this);

            _sliderView.Slider.UserInteractionEnabled = _isSeekable;
        }
    }
}
