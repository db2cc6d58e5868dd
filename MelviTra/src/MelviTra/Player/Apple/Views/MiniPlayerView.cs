/*
 * Floating mini player that the user can drag and that snaps toward a corner when a drag ends or
 * the device rotates. Setup applies the theme colour, lays out the player, the bottom control bar
 * and a duration label, subscribes to orientation notifications, and binds media, close,
 * fullscreen, play/pause and casting members to MiniPlayerViewModel. Tapping the video shows the
 * controls and a timer fades them again; a pan fades them at once. Playback callbacks keep the
 * duration label showing remaining time, and Dispose removes the orientation observer.
 */
using System;

using Foundation;
using UIKit;
using CoreGraphics;
using Cirrious.FluentLayouts.Touch;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.BindingContext;

using MelviTra.Components.iOS.Touches;
using MelviTra.Player.Core.Services;
using MelviTra.Player.Core.ViewModels;
using MvvmCross.Base;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MelviTra.Player.Apple.Models;

namespace MelviTra.Player.Apple.Views
{
    public partial class MiniPlayerView : BasePlayerView
    {
        // MARK: - View model commands

        public IMvxCommand FullscreenCommand { set; private get; }

        /// <summary>
        /// Token from NSNotificationCenter.AddObserver. It must be kept to unsubscribe in Dispose,
        /// where it is cleared so a second dispose does not remove it again.
        /// </summary>
        private NSObject _orientationObserver;

        // MARK: - Protected properties

        protected MiniPlayerActionView PlayerActionView { get; private set; }

        // MARK: - Constructor

        public MiniPlayerView() : base()
        {
        }

        public MiniPlayerView(NSCoder coder) : base(coder)
        {
        }

        public MiniPlayerView(CGRect frame) : base(frame)
        {
        }

        public MiniPlayerView(nint handle) : base(handle)
        {
        }

        // MARK: - Public methods

        public void AnchorViewToNearestCorner(bool animated = true)
        {
            // CornerUtilities measures this frame against the parent's frame and the current
            // centre to find the nearest corner; the result goes through the same dismissal choice
            // as an explicit corner.
            var cornerDistance = CornerUtilities.DistancesFromCorners(viewRect: Frame, containerRect: Parent.Frame, center: Center);

            AnchorToCorner(cornerDistance, animated);
        }

        public void AnchorToCorner(UIRectCorner? corner = null, bool animated = true)
        {
            // A null corner is passed through unchanged, leaving the choice to
            // CornerUtilities.DistancesFromCorner.
            var cornerDistance = CornerUtilities.DistancesFromCorner(corner: corner, viewRect: Frame, containerRect: Parent.Frame, center: Center);

            AnchorToCorner(cornerDistance, animated);
        }

        public override void LayoutForPortrait()
        {
            base.LayoutForPortrait();
        }

        public override void LayoutForLandscape()
        {
            base.LayoutForLandscape();
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            NSLayoutConstraint controlViewWidthConstraint = default;
            NSLayoutConstraint miniMaxWidthConstraint = default;
            NSLayoutConstraint miniFrameWidthConstraint = default;
            NSLayoutConstraint miniMinWidthConstraint = default;

            // The spacer is built only once, because later layout passes find
            // _playerControlsSpacer already set and skip this block.
            if (_playerControlsSpacer == null)
            {
                _playerControlsSpacer = new UIView(CGRect.Empty);

                _playerControlsSpacer.RemoveFromSuperview();
                BottomControlView.AddSubview(_playerControlsSpacer);

                // One below DefaultLow (250 - 1 = 249), so the spacer's right-edge constraint
                // gives way before any DefaultLow constraint.
                float widthPriority = (float)UILayoutPriority.DefaultLow - 1;

                controlViewWidthConstraint = _playerControlsSpacer.AtRightTo(BottomControlView, UIConstants.PaddingNone, relatedBy: NSLayoutRelation.GreaterThanOrEqual).WithPriority(widthPriority).GetConstraints()[0];

                // The multipliers come from the frame width at this moment: a 300-point view gives
                // 300 / 100 = 3 here and (300 / 3) * 2 = 200 on the next line.
                miniMaxWidthConstraint = _playerControlsSpacer.Left().EqualToConstant(UIConstants.MiniMaxWidth).WithMultiplier(base.Frame.Width / 100.0f).WithPriority(UIConstants.ControlStatePriorityDefaultLow).ToLayoutConstraints()[0];
                miniFrameWidthConstraint = _playerControlsSpacer.Left().EqualToConstant(1f).WithMultiplier((base.Frame.Width / 3) * 2).WithPriority(UIConstants.ConstraintPriorityDefaultLow).ToLayoutConstraints()[0];
                miniMinWidthConstraint = _playerControlsSpacer.Left().GreaterThanOrEqualToConstant(UIConstants.MiniMinWidth).WithPriority(UIConstants.ControlStatePriorityDefaultLow).ToLayoutConstraints()[0];

                _playerControlsSpacer.AtTopTo(BottomControlView);
                _playerControlsSpacer.Height().EqualTo().HeightOf(BottomControlView);
                _playerControlsSpacer.Height().EqualTo(0f).Priority(UIConstants.ControlStatePriorityDefaultLow);

                _playerControlsSpacer.AtBottomTo(BottomControlView);

            }

            // These locals start at default on every call, so this branch runs only on the pass
            // that created the spacer, and it deactivates the three width constraints built just
            // above.
            if (miniMaxWidthConstraint != null)
            {
                NSLayoutConstraint.DeactivateConstraints(new NSLayoutConstraint[] { miniMaxWidthConstraint, miniFrameWidthConstraint, miniMinWidthConstraint });
            }
        }

        public override void AttachPlayer()
        {
            base.AttachPlayer();

            // A single-finger pan on the player view drives dragging through ViewPanned.
            _playerView.AddGestureRecognizer(new PanGestureRecognizer(ViewPanned)
            {
                MinimumNumberOfTouches = 1,
                MaximumNumberOfTouches = 1
            });

            // Seekable media starts with the controls faded out. Non-seekable media instead gets a
            // themed strip along the bottom of the control view.
            if (Mediaplayer.IsSeekable)
            {
                FadeOutViews(false);
            }
            else
            {
                var paddingView = new UIView
                {
                    BackgroundColor = Theme.GetColour(name: PlayerConstants.BackgroundColourKey)
                };

                paddingView.RemoveFromSuperview();
                _controlView.AddSubview(paddingView);

                // The top offset uses the control view's height at attach time; for example, a
                // 60-point view and a 4-point MiniProgressViewHeight put the strip from 56 down to
                // the bottom. The constant is not recomputed if the control view later resizes.
                paddingView.Top().EqualTo(_controlView.Frame.Height - UIConstants.MiniProgressViewHeight);
                paddingView.Bottom().EqualTo(0f);
                paddingView.Left().EqualTo(0f);
                paddingView.Right().EqualTo(0f);
            }
        }

        // MARK: - Overrides

        protected override void VideoViewTapped(UIView sender)
        {
            // A hidden timestamp label marks the faded state. Only then does a tap bring the
            // controls back and schedule a timer to fade them again.
            if (TimeStampLabel.Hidden)
            {
                FadeInViews();
                CreateAndScheduleTimer(() => FadeOutViews());
            }
        }

        protected override void LengthChanged(long length, float position)
        {
            base.LengthChanged(length, position);

            if (!Mediaplayer.IsSeekable)
            {
                // For non-seekable media the label shows the total length; TimeChanged replaces it
                // with the remaining time once progress is reported.
                _durationLabel.Text = TimeUtilities.ShortTimeStamp((int)length);
            }
        }

        protected override void TimeChanged(long time, long duration, float position)
        {
            base.TimeChanged(time, duration, position);

            // Remaining time is duration minus time; for example, 90000 - 30000 = 60000 is passed
            // to ShortTimeStamp.
            _durationLabel.Text = TimeUtilities.ShortTimeStamp((int)(duration - time));
        }

        protected override void Playing()
        {
            base.Playing();
        }

        protected override void Paused()
        {
            base.Paused();
        }

        protected override void Stopped()
        {
            base.Stopped();
        }

        // MARK: - Private methods

        private void Setup()
        {
            Alpha = UIConstants.ViewDefaultAlpha;
            BackgroundColor = Theme.GetColour(name: PlayerConstants.BackgroundColourKey);

            SetupConstraints();
            SetupBindings();
        }

        private void SetupConstraints()
        {
            // Add observer to device orientation changes
            _orientationObserver = NSNotificationCenter.DefaultCenter.AddObserver(PlayerConstants.OrientationChangedNotification, DeviceRotated);

            // The player view sits at the fixed _playerFrame offset and size. The bottom bar fills
            // the space below it, capped at MiniMaxHeight, and its low hugging and compression
            // priorities make it the first to yield vertically.
            PlayerView.AtLeftTo(this, _playerFrame.X);
            PlayerView.AtTopTo(this, _playerFrame.Y);

            PlayerView.Width().EqualTo(_playerFrame.Width);
            PlayerView.Height().EqualTo(_playerFrame.Height);

            BottomControlView.AtLeftTo(this);
            BottomControlView.Below(PlayerView, UIConstants.PaddingNone);
            BottomControlView.AtBottomTo(this);
            BottomControlView.AtRightTo(this);
            BottomControlView.Height().EqualTo(UIConstants.MiniMaxHeight).WithRelation(NSLayoutRelation.LessThanOrEqual);

            BottomControlView.SetContentHuggingPriority(UIConstants.ControlStatePriorityDefaultLow, UILayoutConstraintAxis.Vertical);
            BottomControlView.SetContentCompressionResistancePriority(UIConstants.ControlStatePriorityDefaultLow, UILayoutConstraintAxis.Vertical);

            PlayerControlView.AtRightTo(this, -UIConstants.PaddingDefault);
            PlayerControlView.AtBottomTo(this);
            PlayerControlView.Height().EqualTo(UIConstants.MiniMaxHeight).WithRelation(NSLayoutRelation.LessThanOrEqual);

            _durationLabel.AtTopTo(PlayerControlView);
            _durationLabel.AtBottomTo(PlayerControlView);
            _durationLabel.Width().EqualTo().HeightOf(PlayerControlView);
        }

        public override void HideShowViews()
        {
            // The toggle compares against the exact alpha that FadeOutViews sets, so any other
            // alpha counts as visible and the call fades out.
            if (PlayerControlView.Alpha == UIConstants.ViewPanRecognitionAlpha)
            {
                FadeInViews(false);
            }
            else
            {
                FadeOutViews(false);
            }
        }

        /// <summary>
        /// Fading out stops the shadow view from taking touches and hides the timestamp label,
        /// whose Hidden state VideoViewTapped reads later.
        /// </summary>
        public override void FadeOutViews(bool animated = true)
        {
            ShadowView.UserInteractionEnabled = false;

            if (TimeStampLabel != null)
            {
                TimeStampLabel.Hidden = true;
            }

            PlayerControlView.Alpha = UIConstants.ViewPanRecognitionAlpha;
        }

        public override void FadeInViews(bool animated = true)
        {
            ShadowView.UserInteractionEnabled = true;

            if (TimeStampLabel != null)
            {
                TimeStampLabel.Hidden = false;
            }

            PlayerControlView.Alpha = UIConstants.ControlViewDefaultAlpha;
        }

        private void CreateAndScheduleTimer(Action action)
        {
            // The previous timer is disposed before it is replaced, so only the latest fade is
            // kept. CreateTimer returns a timer that is not scheduled, so it is added to the main
            // run loop here.
            _hideControlsTimer?.Dispose();

            _hideControlsTimer = NSTimer.CreateTimer(PlayerConstants.HideControlsDelay, (timer) => action());
            NSRunLoop.Main.AddTimer(_hideControlsTimer, NSRunLoopMode.Common);
            NSRunLoop.Main.AddTimer(_hideControlsTimer, NSRunLoopMode.Default);
        }

        private void ViewPanned(UIPanGestureRecognizer gestureRecognizer)
        {
            // Began fades the controls and Ended snaps to the nearest corner. Other states such as
            // Cancelled are ignored.
            switch (gestureRecognizer.State)
            {
                case UIGestureRecognizerState.Began:
                    FadeOutViews();
                    break;
                case UIGestureRecognizerState.Changed:
                    var translation = gestureRecognizer.TranslationInView(this);

                    // For example, a centre of (100, 200) and a translation of (5, -3) moves the
                    // view to (105, 197).
                    Center = new CGPoint(x: Center.X + translation.X, y: Center.Y + translation.Y);

                    // Resetting the translation makes each Changed event apply only the movement
                    // since the previous one; without the reset the running total would be added
                    // again each time.
                    gestureRecognizer.SetTranslation(CGPoint.Empty, this);
                    break;
                case UIGestureRecognizerState.Ended:
                    AnchorViewToNearestCorner();
                    break;
            }
        }

        private void DeviceRotated(NSNotification notification)
        {
            AnchorViewToNearestCorner(animated: false);
        }

        private void SetupBindings()
        {
            // Binds view members to MiniPlayerViewModel. Apply must run before FullscreenCommand
            // is read, and the shadow view receives the command object held at that moment, so
            // later rebinding does not reach it.
            var set = this.CreateBindingSet<MiniPlayerView, MiniPlayerViewModel>();
            {
                set.Bind().For(b => b.Media).To(vm => vm.MediaUri);
                set.Bind().For(b => b.CloseCommand).To(vm => vm.CloseCommand);
                set.Bind().For(b => b.FullscreenCommand).To(vm => vm.FullscreenCommand);
                set.Bind().For(b => b.PlayPauseCommand).To(vm => vm.PlayPauseCommand);
                set.Bind().For(b => b.HasCastingSupport).To(vm => vm.HasChromecastSupport);
                set.Bind().For(b => b.ChromecastDiscovererCommand).To(vm => vm.ChromecastFlingCommand);
            }
            set.Apply();

            // Setup shadow view fullscreen command
            ShadowView.FullscreenCommand = FullscreenCommand;
        }

        protected override void Dispose(bool disposing)
        {
            // Removal happens only on explicit disposal, and only once, because the field is
            // cleared afterwards.
            if (disposing && _orientationObserver != null)
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(_orientationObserver);
                _orientationObserver = null;
            }

            base.Dispose(disposing);
        }

        private void DoCycleResumePause()
        {
            if (Mediaplayer.IsPlaying)
            {
                Mediaplayer.Pause();
            }
            else
            {
                Mediaplayer.Play();
            }
        }

        private void DoClose()
        {
            // Playback stops before the view hides, so closing ends the media as well as removing
            // the view.
            Mediaplayer.Stop();

            Hide();
        }

        private void AnchorToCorner(CornerDistance cornerDistance, bool animated)
        {
            // The nearer axis decides how the view leaves. A smaller horizontal distance uses the
            // left or right velocity by the corner's side; otherwise up or down is used. For
            // example, horizontal 20, vertical 50 and corner BottomRight use Velocities.Right.
            if (cornerDistance.HorizontalDistance < cornerDistance.VerticalDistance)
            {
                // Left and Right
                if (cornerDistance.Corner == UIRectCorner.TopLeft || cornerDistance.Corner == UIRectCorner.BottomLeft)
                {
                    DismissPlayer(velocity: cornerDistance.Velocities.Left, corner: cornerDistance.Corner, animated: animated);
                }
                else
                {
                    DismissPlayer(velocity: cornerDistance.Velocities.Right, corner: cornerDistance.Corner, animated: animated);
                }
            }
            else
            {
                // Top and Bottom
                if (cornerDistance.Corner == UIRectCorner.TopLeft || cornerDistance.Corner == UIRectCorner.TopRight)
                {
                    DismissPlayer(velocity: cornerDistance.Velocities.Up, corner: cornerDistance.Corner, animated: animated);
                }
                else
                {
                    DismissPlayer(velocity: cornerDistance.Velocities.Down, corner: cornerDistance.Corner, animated: animated);
                }
            }
        }

        private void UpdateControlViewCapabilities()
        {
            // The mini layout leaves out both skip buttons; the control view receives the model
            // and applies it.
            var playerCapabilitiesModel = new PlayerCapabilitiesModel(view: this)
            {
                IncludeSkipForward = false,
                IncludeSkipBackward = false
            };

            _playerControlView.UpdateCapabilities(playerCapabilitiesModel);
        }

        private void SliderValueChanged(object sender, EventArgs e)
        {
            // Position follows the slider only while the user drags, so value changes made by
            // playback updates do not feed back into a seek.
            if (_sliderView.Slider.Dragging)
            {
                UpdatePosition(_sliderView.Slider.Value);
            }
        }
    }
}
