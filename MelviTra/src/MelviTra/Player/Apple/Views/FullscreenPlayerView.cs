/*
 * Full-screen player built on BasePlayerView. It adds an action bar and a hidden info bar, binds
 * their commands to FullscreenPlayerViewModel and forwards playback time, length and play state to
 * the action bar. A tap toggles the controls: showing them fades them in and starts a three-second
 * one-shot timer that fades them out again, unless a fade-out already cancelled it. The timer only
 * fades out after at least one time update has arrived. Cast controls are rebound each time the
 * remote player list changes.
 */
using System;

using Foundation;
using UIKit;
using MelviTra.Player.Apple.ViewModels;
using MelviTra.Player.Core.ViewModels;
using MelviTra.Player.Apple.Resources;
using CoreGraphics;
using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core.Players.Enums;
using MediaPlayer;
using MelviTra.ServiceModel.Core.EventArgs;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MelviTra.Player.Core;
using MelviTra.Player.Core.Common;
using MelviTra.Player.Apple.Resources.AppearanceWrappers.Image;
using MelviTra.Player.iOS.Views;
using MelviTra.Player.Apple.Constants;
using MvvmCross.Binding.Bindings;
using System.Collections.Specialized;

namespace MelviTra.Player.Apple.Views
{
    public class FullscreenPlayerView : BasePlayerView
    {
        #region Properties (Commands)

        public IMvxCommand StopCommand { set => PlayerActionView.StopCommand = value; }

        public IMvxCommand SkipForwardCommand { set => PlayerActionView.SkipForwardCommand = value; }

        public IMvxCommand SkipBackwardCommand { set => PlayerActionView.SkipBackwardCommand = value; }

        public IMvxCommand AspectRatioCommand { set => PlayerActionView.AspectRatioCommand = value; }

        public IMvxCommand ShowHideViewsCommand { set => PlayerActionView.ShowHideViewsCommand = value; }

        #endregion

        #region Properties

        protected PlayerActionView PlayerActionView { get; private set; }

        protected PlayerInfoActionView PlayerInfoActionView { get; private set; }

        public bool PerformingAnimation { get; protected set; }

        #endregion

        #region Methods

        #region .Ctor

        public FullscreenPlayerView() : base() { this.Setup(); }

        public FullscreenPlayerView(NSCoder coder) : base(coder) { this.Setup(); }

        public FullscreenPlayerView(CGRect frame) : base(frame) { this.Setup(); }

        /// <summary>
        /// The native-handle constructor wraps an existing object and does not run Setup, unlike
        /// the other three constructors.
        /// </summary>
        public FullscreenPlayerView(nint handle) : base(handle) { }

        #endregion
        #region .NET Events

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            // A square frame counts as portrait. For example, 375 by 667 takes the portrait path,
            // while 667 by 375 takes landscape.
            if (this.Frame.Size.Height >= this.Frame.Size.Width) this.LayoutForPortrait();
            else this.LayoutForLandscape();
        }

        public override void LayoutForPortrait()
        {
            base.LayoutForPortrait();
        }

        public override void LayoutForLandscape()
        {
            base.LayoutForLandscape();
        }

        #endregion
        #region VideoView Events

        protected override void VideoViewTapped(UIView sender)
        {
            this.HideShowViews();
        }

        /// <summary>
        /// Stores the length so that later time updates can pass it to the action bar.
        /// </summary>
        protected override void LengthChanged(long length, float position)
        {
            this.Length = length;
        }

        protected override void TimeChanged(long time, long duration, float position)
        {
            // Marks that playback has reported time, which the visibility timer requires before it
            // auto-hides the controls.
            this.HideAndShowViewsCompleted = true;
            this.PlayerActionView.CurrentTime = time;
            this.PlayerActionView.Length = this.Length;
            this.PlayerActionView.Position = position;
        }

        /// <summary>
        /// While playing, the button shows the pause image; when paused, it shows the play image.
        /// </summary>
        protected override void Playing()
        {
            this.PerformingAnimation = false;
            this.PlayerActionView.ImagePlayPause = ApplicationImages.Pause;
        }

        protected override void Paused()
        {
            this.PerformingAnimation = false;
            this.PlayerActionView.ImagePlayPause = ApplicationImages.Play;
        }

        protected override void Stopped()
        {
        }

        #endregion

        private void Setup()
        {
            // The action bar is added first and the info bar second, so the info bar sits above
            // it. The info bar starts hidden. Both must be subviews before SetupConstraints ties
            // them to this view's anchors.
            this.PlayerActionView = new PlayerActionView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
            };

            this.Add(this.PlayerActionView);

            this.PlayerInfoActionView = new PlayerInfoActionView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                Hidden = true
            };

            this.Add(this.PlayerInfoActionView);

            this.PlayerActionView.AccessibilityIdentifier = Common.Player.PlayerActionsViewIdentifier;
            this.PlayerInfoActionView.AccessibilityIdentifier = Common.Player.PlayerInfoActionsViewIdentifier;
            this.ManageHideView(this.PerformingAnimation);
            this.SetupConstraints();
            this.SetupBindings();
            this.HandleChromecastDiscoverer();
            this.UpdateControlViewCapabilities();
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<FullscreenPlayerView, FullscreenPlayerViewModel>();
            set.Bind(this.PlayerActionView).For(v => v.CloseCommand).To(vm => vm.CloseCommand);
            set.Bind(this.PlayerActionView).For(v => v.StopCommand).To(vm => vm.StopCommand);
            set.Bind(this.PlayerActionView).For(v => v.PlayPauseCommand).To(vm => vm.PlayPauseCommand);
            set.Bind(this.PlayerActionView).For(v => v.SkipForwardCommand).To(vm => vm.SkipForwardCommand);
            set.Bind(this.PlayerActionView).For(v => v.SkipBackwardCommand).To(vm => vm.SkipBackwardCommand);
            set.Bind(this.PlayerActionView).For(v => v.AspectRatioCommand).To(vm => vm.AspectRatioCommand);
            set.Bind(this.PlayerActionView).For(v => v.ShowHideViewsCommand).To(vm => vm.ShowHideViewsCommand);
            set.Bind(this.PlayerInfoActionView).For(v => v.InfoCommand).To(vm => vm.InfoCommand);
            set.Bind(this.PlayerInfoActionView).For(v => v.AudioTracksCommand).To(vm => vm.AudioTracksCommand);
            set.Bind(this.PlayerInfoActionView).For(v => v.SubtitleCommand).To(vm => vm.SubtitleCommand);
            set.Apply();
        }

        private void SetupConstraints()
        {
            // Both bars occupy the same strip: inset one point from each side, pinned to the
            // bottom, and 20% of this view's height, for example 75 points on a 375-point-tall
            // view.
            this.PlayerActionView.LeadingAnchor.ConstraintEqualTo(this.LeadingAnchor, 1).Active = true;
            this.PlayerActionView.TrailingAnchor.ConstraintEqualTo(this.TrailingAnchor, -1).Active = true;
            this.PlayerActionView.BottomAnchor.ConstraintEqualTo(this.BottomAnchor).Active = true;
            this.PlayerActionView.HeightAnchor.ConstraintEqualTo(this.HeightAnchor, 0.2f).Active = true;
            this.PlayerInfoActionView.LeadingAnchor.ConstraintEqualTo(this.LeadingAnchor, 1).Active = true;
            this.PlayerInfoActionView.TrailingAnchor.ConstraintEqualTo(this.TrailingAnchor, -1).Active = true;
            this.PlayerInfoActionView.BottomAnchor.ConstraintEqualTo(this.BottomAnchor).Active = true;
            this.PlayerInfoActionView.HeightAnchor.ConstraintEqualTo(this.HeightAnchor, 0.2f).Active = true;
        }

        public override void HideShowViews()
        {
            base.HideShowViews();
            // A fully transparent ColorView is taken to mean the controls are hidden. That case
            // fades them in and schedules the auto-hide; any other alpha stops and fades them out.
            if (this.ColorView.Alpha == 0)
            {
                this.FadeInViews();
                this.CreateAndScheduleTimer(() => this.HideShowViews());
            }
            else
            {
                base.Stop();
                this.FadeOutViews();
            }
        }

        public override void FadeOutViews(bool animated = true)
        {
            base.FadeOutViews(animated);

            // The cancel flag is set before Fire, so the timer's immediate callback skips its own
            // fade-out and no second fade-out runs. Firing a non-repeating timer also invalidates
            // it, so the pending three-second hide does not happen later.
            this.TimerShouldBeCanceled = true;
            this.VisibilityTimer.Fire();
            // When the info panel is expanded, its buttons are hidden first, and the action bar
            // fades and the title shows only in the completion callback; otherwise both happen at
            // once.
            if (this.PlayerInfoActionView.IsCollapsed == false)
            {
                this.PlayerInfoActionView.DoHideButtons(() =>
                {
                    this.PlayerActionView.DoFadeOut();
                    this.DoShowTitle(true);
                }, animated);
            }
            else
            {
                this.PlayerActionView.DoFadeOut();
                this.DoShowTitle(true);
            }
        }

        public override void FadeInViews(bool animated = true)
        {
            // The title is hidden before the controls fade in, which mirrors the fade-out order.
            this.DoShowTitle(false);
            this.PlayerActionView.DoFadeIn(animated: animated);
            base.FadeInViews(animated);
        }

        #region NSTimer

        private void CreateAndScheduleTimer(Action action)
        {
            this.TimerShouldBeCanceled = false;
            // This one-shot timer fires after three seconds. It fades out only when a time update
            // has arrived and no fade-out has cancelled it since the timer was scheduled.
            this.VisibilityTimer = NSTimer.CreateScheduledTimer(3, t =>
            {
                if (this.HideAndShowViewsCompleted == true)
                {
                    if (this.TimerShouldBeCanceled == false)
                    {
                        this.FadeOutViews();
                    }
                }
            });
        }

        #endregion

        private void UpdateControlViewCapabilities()
        {
            // Next, previous and quit buttons are always shown in full screen.
            this.PlayerActionView.NextButton.Hidden = false;
            this.PlayerActionView.PreviousButton.Hidden = false;
            this.PlayerActionView.QuitButton.Hidden = false;
        }
        #region UIControl Events

        private void SliderValueChanged(object sender, EventArgs e)
        {
            // Copies the timeline slider value directly into the player's Position.
            this.MediaPlayer.Position = this.PlayerActionView.Timeline.Value;
        }

        private void HandleChromecastDiscoverer()
        {
            // Binds the cast command and button once at setup, and again on every discoverer
            // collection change, so they follow the current list of remote players.
            PlayerActionView.CastCommand.BindCommand();
            PlayerActionView.CastCommand.BindButton();
            PlayerManager.Instance.RemotePlayerDiscoverer.CollectionChanged += OnRemotePlayerDiscovererCollectionChanged;
        }

        private void OnRemotePlayerDiscovererCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PlayerActionView.CastCommand.BindCommand();
            PlayerActionView.CastCommand.BindButton();
        }

        private void DoShowAudioTracksPanel()
        {
            DoShowSettingsPanels();
            // Opens the settings panels, then resolves the view model from the IoC container and
            // runs its show command only when CanExecute allows it.
            var audioTracksViewModel = Mvx.IoCProvider.Resolve<IAudioTracksViewModel>();
            if (audioTracksViewModel.ShowAudioTracksViewCommand.CanExecute())
                audioTracksViewModel.ShowAudioTracksViewCommand.Execute();
        }
        private void DoShowSubtitlesPanel()
        {
            DoShowSettingsPanels();
            var subtitlesViewModel = Mvx.IoCProvider.Resolve<ISubtitlesViewModel>();
            if (subtitlesViewModel.ShowSubtitlesViewCommand.CanExecute())
                subtitlesViewModel.ShowSubtitlesViewCommand.Execute();
        }

        private void IsCastingChanged(object sender, bool isCasting)
        {
            IsCibleGrayed = isCasting;
            // Casting switches the left icon to CibleOn and back to Cible otherwise; both branches
            // then reapply ManageHideView with the current animation flag.
            if (IsCibleGrayed)
            {
                this.PlayerActionView.ImageLeftIcon = ApplicationImages.CibleOn;
                this.ManageHideView(this.PerformingAnimation);
            }
            else
            {
                this.PlayerActionView.ImageLeftIcon = ApplicationImages.Cible;
                this.ManageHideView(this.PerformingAnimation);
            }
        }
        #endregion
        #endregion
    }
}
