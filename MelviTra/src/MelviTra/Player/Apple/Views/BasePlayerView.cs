/*
 * Shared base for the player views. It lays out the video surface, two full-size overlay views and
 * a zero-sized AirPlay receiver view with Auto Layout. It binds five view properties to
 * MiniPlayerViewModel commands, and the media player's length, time, playing, paused and stopped
 * events assign those properties. It also hands the AirPlay view to the shared PlayerManager and
 * mutes local playback while casting is active. Private setup builds the constraints first and the
 * bindings second.
 */
using MelviTra.ServiceModel.Core.Players.Models;
using MelviTra.Player.Apple.Resources.AppearanceWrappers.Button;
using MelviTra.Player.Apple.ViewModels;
using MelviTra.Player.Core.ViewModels;
using UIKit;
using MelviTra.Player.Apple.Constants;
using MelviTra.ServiceModel.Core.Players.Enums;
using MelviTra.Contracts.Core.Player;
using Foundation;
using MelviTra.Player.iOS.Constants;
using MelviTra.Player.iOS.Extensions;
using MediaPlayer;
using MelviTra.ServiceModel.Core.EventArgs;
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Commands;
using MelviTra.Contracts.Core.Cast;
using MelviTra.Player.Core;
using MelviTra.Player.Core.Common;
using MvvmCross.Binding.BindingContext;

namespace MelviTra.Player.Apple.Views
{
    public abstract partial class BasePlayerView : MvxView, IPlayerView
    {
        public IMvxCommand CloseCommand { set => PlayerActionView.CloseCommand = value; }

        public IMvxCommand PlayPauseCommand { set => PlayerActionView.PlayPauseCommand = value; }

        public IMvxCommand InfoCommand { set => PlayerInfoActionView.InfoCommand = value; }

        public IMvxCommand AudioTracksCommand { set => PlayerInfoActionView.AudioTracksCommand = value; }

        public IMvxCommand SubtitleCommand { set => PlayerInfoActionView.SubtitleCommand = value; }

        /// <summary>
        /// Stops whatever player the video view currently holds before swapping in this view's
        /// MediaPlayer, then starts playback on the newly attached one.
        /// </summary>
        public virtual void AttachPlayer()
        {
            VideoView.MediaPlayer.Stop();
            VideoView.MediaPlayer = MediaPlayer;
            VideoView.MediaPlayer.Play();
        }

        private void Setup()
        {
            AirPlayReceiverView.AccessibilityIdentifier = Common.Player.AirPlayReceiverViewIdentifer;
            this.SetupConstraints();
            this.SetupBindings();
        }

        private void SetupConstraints()
        {
            // Each view is added before its constraints are activated, because anchors of views
            // without a common ancestor cannot be constrained. Adding the views in this order
            // stacks the overlays above the video.
            this.Add(VideoView);
            VideoView.TranslatesAutoresizingMaskIntoConstraints = false;
            VideoView.TopAnchor.ConstraintEqualTo(TopAnchor).Active = true;
            VideoView.LeadingAnchor.ConstraintEqualTo(LeadingAnchor).Active = true;
            VideoView.TrailingAnchor.ConstraintEqualTo(TrailingAnchor).Active = true;
            VideoView.BottomAnchor.ConstraintEqualTo(BottomAnchor).Active = true;

            this.Add(ColorView);
            ColorView.BackgroundColor = UIColor.Black;
            ColorView.TranslatesAutoresizingMaskIntoConstraints = false;
            ColorView.TopAnchor.ConstraintEqualTo(VideoView.TopAnchor).Active = true;
            ColorView.LeadingAnchor.ConstraintEqualTo(VideoView.LeadingAnchor).Active = true;
            ColorView.TrailingAnchor.ConstraintEqualTo(VideoView.TrailingAnchor).Active = true;
            ColorView.BottomAnchor.ConstraintEqualTo(VideoView.BottomAnchor).Active = true;

            // The light gray overlay covers the video like the black one but starts fully
            // transparent, so it shows nothing until its alpha is raised.
            this.Add(LightColorView);
            LightColorView.BackgroundColor = UIColor.LightGray;
            LightColorView.TranslatesAutoresizingMaskIntoConstraints = false;
            LightColorView.TopAnchor.ConstraintEqualTo(VideoView.TopAnchor).Active = true;
            LightColorView.LeadingAnchor.ConstraintEqualTo(VideoView.LeadingAnchor).Active = true;
            LightColorView.TrailingAnchor.ConstraintEqualTo(VideoView.TrailingAnchor).Active = true;
            LightColorView.BottomAnchor.ConstraintEqualTo(VideoView.BottomAnchor).Active = true;
            LightColorView.Alpha = 0;

            this.AddSubview(AirPlayReceiverView);

            AirPlayReceiverView.TranslatesAutoresizingMaskIntoConstraints = false;
            // The receiver view is centered with a zero width and height. The four constraints are
            // kept in properties so that its size and position can later be changed through them.
            this.AirPlayReceiverViewCenterXAnchor = AirPlayReceiverView.CenterXAnchor.ConstraintEqualTo(CenterXAnchor);
            this.AirPlayReceiverViewCenterXAnchor.Active = true;
            this.AirPlayReceiverViewCenterYAnchor = AirPlayReceiverView.CenterYAnchor.ConstraintEqualTo(CenterYAnchor);
            this.AirPlayReceiverViewCenterYAnchor.Active = true;
            this.AirPlayReceiverViewHeightConstraint = AirPlayReceiverView.HeightAnchor.ConstraintEqualTo(0);
            this.AirPlayReceiverViewHeightConstraint.Active = true;
            this.AirPlayReceiverViewWidthConstraint = AirPlayReceiverView.WidthAnchor.ConstraintEqualTo(0);
            this.AirPlayReceiverViewWidthConstraint.Active = true;
        }

        private void SetupBindings()
        {
            // Bind calls only describe the bindings; Apply activates them. The media player
            // handlers below then assign the bound properties.
            var set = this.CreateBindingSet<BasePlayerView, MiniPlayerViewModel>();
            set.Bind(this).For(v => v.LengthReceived).To(vm => vm.LengthReceivedCommand);
            set.Bind(this).For(v => v.PlayerStopReceived).To(vm => vm.PlayerStopReceivedCommand);
            set.Bind(this).For(v => v.PlayerPlayingReceived).To(vm => vm.PlayerPlayingReceivedCommand);
            set.Bind(this).For(v => v.PlayerPausedReceived).To(vm => vm.PlayerPausedReceivedCommand);
            set.Bind(this).For(v => v.PlayerTimeReceived).To(vm => vm.PlayerTimeReceivedCommand);
            set.Apply();
            // Every media player event is translated into one property assignment: the length, the
            // time or the media Uri.
            this.MediaPlayer.LengthChanged += OnLengthChanged;
            this.MediaPlayer.TimeChanged += OnTimeChanged;
            this.MediaPlayer.Playing += OnPlaying;
            this.MediaPlayer.Paused += OnPaused;
            this.MediaPlayer.Stopped += OnStopped;
            // Registers the AirPlay receiver view with the shared manager and subscribes to its
            // casting state.
            PlayerManager.Instance.AirPlayView = AirPlayReceiverView;
            PlayerManager.Instance.IsCastingChanged += IsCastingChanged;
        }

        private void OnLengthChanged(object sender, MediaPlayerLengthChangedWithMediaEventArgs e)
        {
            LengthReceived = e.Length;
        }

        private void OnTimeChanged(object sender, MediaPlayerTimeChangedWithMediaEventArgs e)
        {
            PlayerTimeReceived = e.Time;
        }

        private void OnPlaying(object sender, MediaPlayerMediaEventArgs e)
        {
            PlayerPlayingReceived = e.Uri;
        }

        private void OnPaused(object sender, MediaPlayerMediaEventArgs e)
        {
            PlayerPausedReceived = e.Uri;
        }

        private void OnStopped(object sender, MediaPlayerMediaEventArgs e)
        {
            PlayerStopReceived = e.Uri;
        }

        /// <summary>
        /// While casting, IsCibleGrayed is set and local audio is muted; when casting ends, audio
        /// is unmuted.
        /// </summary>
        private void IsCastingChanged(object sender, bool isCasting)
        {
            IsCibleGrayed = isCasting;
            if (isCasting) VideoView.MediaPlayer.Mute = true;
            else VideoView.MediaPlayer.Mute = false;
        }
    }
}
