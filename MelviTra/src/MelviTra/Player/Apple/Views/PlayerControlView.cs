/*
 * Central playback controls: a play/pause button, an optional stop button below it, optional skip
 * backward and forward buttons on either side, and an attached slider at the bottom. Setup lays
 * out play/pause and the skip buttons, wires play/pause to its command, and builds a bounds box
 * that lines the skip buttons up with play/pause. When a route picker exists, Setup also
 * subscribes to remote player discovery notifications, which Dispose removes. Bound properties
 * update the button image, the stop button and slider seekability, and layout switches the
 * background by the frame's shape.
 */
using System;
using System.Collections.Specialized;
using System.Linq;

using Foundation;
using UIKit;
using Cirrious.FluentLayouts.Touch;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Plugin.Color.Platforms.Ios;

using MelviTra.Player.Core.Models;
using MelviTra.Player.Core.Services;

namespace MelviTra.Player.Apple.Views
{
    public partial class PlayerControlView : MvxView
    {
        public PlayerSliderView SliderView
        {
            set
            {
                _sliderView = value;

                SetupSliderView();
            }
        }

        // MARK: - View model commands

        public IMvxCommand PlayPauseCommand { set; private get; }
        public IMvxCommand StopCommand { set; private get; }
        public IMvxCommand SkipForwardCommand { set; private get; }
        public IMvxCommand SkipBackwardCommand { set; private get; }
        public IMvxCommand ChromecastDiscovererCommand { set; private get; }

        /// <summary>
        /// Observer token for RemotePlayerDiscoverer.ChangedNotification. It is set only when Setup
        /// finds a route picker and is removed in Dispose.
        /// </summary>
        private NSObject _remotePlayerDiscovererObserver;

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
                _isPlaying = value;

                // The value is always stored, but the image changes only once the button exists;
                // true shows the pause icon.
                if (_playPauseButton != null)
                {
                    _playPauseButton.SetImage(UIImage.FromBundle(value ? PlayerImageName.Pause : PlayerImageName.Play), UIControlState.Normal);
                }
            }
        }

        public bool HasStopButton
        {
            set
            {
                // Setting true builds a stop button and wires StopCommand. Setting false instead
                // caps play/pause at PlayPauseActionMaxHeight.
                _hasStopButton = value;

                SetupStopButtonIfNeeded();
            }
        }

        // MARK: - Overrides

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            // A square frame counts as portrait.
            if (Frame.Width > Frame.Height)
            {
                LayoutForLandscape();
            }
            else
            {
                LayoutForPortrait();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Removal happens only on explicit disposal, and the cleared field keeps a repeated
            // Dispose from removing the observer twice.
            if (disposing && _remotePlayerDiscovererObserver != null)
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(_remotePlayerDiscovererObserver);
                _remotePlayerDiscovererObserver = null;
            }

            base.Dispose(disposing);
        }

        // MARK: - Public methods

        public void LayoutForPortrait()
        {
            BackgroundColor = UIColor.Clear;
        }

        public void LayoutForLandscape()
        {
            BackgroundColor = UIColor.FromWhiteAlpha(white: UIConstants.ViewOpacity, alpha: UIConstants.ViewOpacity);
        }

        private void Setup()
        {
            Alpha = UIConstants.ControlViewDefaultAlpha;

            // Order matters: SetupConstraints places play/pause and the skip buttons before
            // SetupAdditionalViews ties the bounds box and spacer views to play/pause.
            SetupConstraints();
            SetupPlayPauseButton();

            SetupAdditionalViews();

            if (_routePicker != null)
            {
                _remotePlayerDiscovererObserver = NSNotificationCenter.DefaultCenter.AddObserver(RemotePlayerDiscoverer.ChangedNotification, OnRemotePlayerDiscovererChanged);
            }
        }

        private void SetupConstraints()
        {
            // Top and width constraints sit below required priority, so a stop button or a height
            // cap can override them.
            _playPauseButton.AtTopTo(this, UIConstants.PaddingNone).Priority(UIConstants.ControlStatePriorityDefaultHigh);
            _playPauseButton.CenterXTo(this, UIConstants.PaddingNone);
            // Width follows this view's height at ControlStatePriorityDefaultLow, which makes the
            // button square when no stronger constraint conflicts.
            _playPauseButton.Width().EqualTo().HeightOf(this).Priority(UIConstants.ControlStatePriorityDefaultLow);
            _playPauseButton.WithPriority((float)UILayoutPriority.DefaultHigh - 1);

            SetupSkipBackwardButton();
            SetupSkipForwardButton();
        }

        private void SetupPlayPauseButton()
        {
            _playPauseButton.TouchUpInside += (sender, args) => PlayPauseCommand?.Execute();
        }

        private void SetupStopButtonIfNeeded()
        {
            if (_hasStopButton)
            {
                // The empty frame means the button's size comes entirely from the constraints
                // below.
                _stopButton = new UIButton(frame: CoreGraphics.CGRect.Empty);
                _stopButton.SetImage(UIImage.FromBundle(PlayerImageName.Stop), UIControlState.Normal);

                _stopButton.RemoveFromSuperview();
                AddSubview(_stopButton);

                // With a stop button, play/pause is pinned to the top and stop to the bottom, both
                // centred horizontally, with stop placed below play/pause.
                _stopButton.AtBottomTo(this, UIConstants.PaddingNone).Priority(UIConstants.ControlStatePriorityDefaultHigh);
                _stopButton.CenterXTo(this, UIConstants.PaddingNone);
                _stopButton.Width().EqualTo().HeightOf(this).Priority(UIConstants.ControlStatePriorityDefaultLow);
                _stopButton.WithPriority((float)UILayoutPriority.DefaultHigh - 1);

                // The stop button is constrained to sit below play/pause.
                _stopButton.Below(_playPauseButton);

                _stopButton.TouchUpInside += (sender, args) => StopCommand?.Execute();
            }
            else
            {
                // Without a stop button, the play/pause height is fixed at
                // PlayPauseActionMaxHeight.
                _playPauseButton.Height().EqualTo(UIConstants.PlayPauseActionMaxHeight);
                _playPauseButton.WithPriority((float)UILayoutPriority.DefaultLow - 1);
            }
        }

        private void SetupSliderView()
        {
            // The slider is detached from any previous parent before it is added here. It is then
            // pinned to the bottom and takes the stored seekability, so IsSeekable may have been
            // set first.
            _sliderView.RemoveFromSuperview();
            AddSubview(_sliderView);

            _sliderView.AtBottomTo(this);

            _sliderView.Slider.UserInteractionEnabled = _isSeekable;
        }

        private void SetupAdditionalViews()
        {
            // This runs only when at least one extra button type is displayed. The box prefers
            // PlayPauseActionMaxHeight at DefaultHigh (750) and follows the superview's height
            // only at 749, so the cap wins when the two conflict.
            if (_displayedButtonTypes.Any())
            {
                _rewindForwardButtonBounds = new UIView();
                _rewindForwardButtonBounds.TranslatesAutoresizingMaskIntoConstraints = false;
                _rewindForwardButtonBounds.RemoveFromSuperview();
                AddSubview(_rewindForwardButtonBounds);
                _rewindForwardButtonBounds.Height().EqualTo().HeightOf(this.Superview).WithPriority((float)UILayoutPriority.DefaultLow - 1);
                _rewindForwardButtonBounds.SetContentCompressionResistancePriority((float)UILayoutPriority.DefaultHigh, UILayoutConstraintAxis.Vertical);
                _rewindForwardButtonBounds.Height().EqualTo(UIConstants.PlayPauseActionMaxHeight).WithPriority((float)UILayoutPriority.DefaultHigh);
                _rewindForwardButtonBounds.CenterTo(this);
                
                // A spacer spans from the box's left edge toward play/pause, and the skip backward
                // button is tied to that spacer while taking the box's height and vertical centre.
                if (_displayedButtonTypes.Contains(PlayerActionType.SkipBackward))
                {
                    var leadingButtonView = new UIView();
                    leadingButtonView.TranslatesAutoresizingMaskIntoConstraints = false;

                    _rewindForwardButtonBounds.AddSubview(leadingButtonView);
                    leadingButtonView.RightTo(_playPauseButton, -UIConstants.PaddingDouble);
                    leadingButtonView.AtLeftTo(_rewindForwardButtonBounds);
                    leadingButtonView.WithSameCenterY(_rewindForwardButtonBounds);
                    leadingButtonView.Height().EqualTo().HeightOf(_rewindForwardButtonBounds);
                    leadingButtonView.Below(_sliderView);

                    // The button is found by Tag, which holds the PlayerActionType value as an
                    // integer.
                    var skipBackwardButton = _playerActionButtons.FirstOrDefault((button) => (int)button.Tag == (int)PlayerActionType.SkipBackward);
                    // The button height follows the box's height as a live constraint.
                    skipBackwardButton.RightTo(leadingButtonView, -UIConstants.PaddingDouble);
                    skipBackwardButton.Height().EqualTo().HeightOf(_rewindForwardButtonBounds);
                    skipBackwardButton.WithSameCenterY(_rewindForwardButtonBounds);
                    skipBackwardButton.Below(_sliderView);
                }

                // This mirrors the backward case on the trailing side of play/pause.
                if (_displayedButtonTypes.Contains(PlayerActionType.SkipForward))
                {
                    var trailingButtonView = new UIView();
                    trailingButtonView.TranslatesAutoresizingMaskIntoConstraints = false;

                    _rewindForwardButtonBounds.AddSubview(trailingButtonView);
                    
                    trailingButtonView.LeftTo(_playPauseButton, UIConstants.PaddingDouble);
                    trailingButtonView.AtRightTo(_rewindForwardButtonBounds);
                    trailingButtonView.WithSameCenterY(_rewindForwardButtonBounds);
                    trailingButtonView.Height().EqualTo().HeightOf(_rewindForwardButtonBounds);
                    trailingButtonView.Below(_sliderView);

                    var skipForwardButton = _playerActionButtons.FirstOrDefault((button) => (int)button.Tag == (int)PlayerActionType.SkipForward);
                    skipForwardButton.LeftTo(trailingButtonView, UIConstants.PaddingDouble);
                    skipForwardButton.Height().EqualTo().HeightOf(_rewindForwardButtonBounds);
                    skipForwardButton.WithSameCenterY(_rewindForwardButtonBounds);
                    skipForwardButton.Below(_sliderView);
                }
            }
        }

        private void SetupSkipBackwardButton()
        {
            // The skip button is moved into this view, inset PaddingTriple from the superview's
            // edge and aligned with the vertical centre of play/pause; SetupAdditionalViews adds
            // more constraints to the same button later.
            if (_displayedButtonTypes.Contains(PlayerActionType.SkipBackward))
            {
                var skipBackwardButton = _playerActionButtons.FirstOrDefault((button) => (int)button.Tag == (int)PlayerActionType.SkipBackward);
                skipBackwardButton.RemoveFromSuperview();
                AddSubview(skipBackwardButton);

                skipBackwardButton.AtLeftTo(Superview, UIConstants.PaddingTriple);
                skipBackwardButton.WithSameCenterY(_playPauseButton);
            }
        }

        private void SetupSkipForwardButton()
        {
            if (_displayedButtonTypes.Contains(PlayerActionType.SkipForward))
            {
                var skipForwardButton = _playerActionButtons.FirstOrDefault((button) => (int)button.Tag == (int)PlayerActionType.SkipForward);
                skipForwardButton.RemoveFromSuperview();
                AddSubview(skipForwardButton);

                skipForwardButton.AtRightTo(Superview, -UIConstants.PaddingTriple);
                skipForwardButton.WithSameCenterY(_playPauseButton);
            }
        }

        /// <summary>
        /// Both this handler and the notification handler route through UpdateRouteControls.
        /// </summary>
        private void OnRemotePlayerDiscovererCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateRouteControls();
        }

        private void UpdateRouteControls()
        {
        }

        private void OnRemotePlayerDiscovererChanged(Foundation.NSNotification notification)
        {
            UpdateRouteControls();
        }
    }
}
