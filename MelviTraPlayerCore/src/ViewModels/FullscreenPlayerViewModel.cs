using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LibVLCSharp.Shared.Structures;

namespace MelviTra.Player.Core.ViewModels
{
    /// <summary>
    /// Fullscreen player.
    /// </summary>
    /// <seealso cref="MelviTra.Player.Core.ViewModels.MiniPlayerViewModel" />
    public class FullscreenPlayerViewModel : MiniPlayerViewModel, IAudioTracksViewModel, ISubtitlesViewModel
    {
        /// <summary>
        /// The audio tracks.
        /// </summary>
        private List<TrackDescription> audioTracks;

        /// <summary>
        /// The subtitle tracks.
        /// </summary>
        private List<TrackDescription> subtitleTracks;

        /// <summary>
        /// Whether the information panel is shown.
        /// </summary>
        private bool isInfoShown;

        /// <summary>
        /// Whether the player's controls are shown.
        /// </summary>
        private bool areViewsShown = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="FullscreenPlayerViewModel"/> class.
        /// </summary>
        /// <param name="loggerFactory">The logger factory.</param>
        /// <param name="playerManager">The player manager.</param>
        /// <param name="remotePlayerDiscoverer">The Chromecast discoverer.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FullscreenPlayerViewModel(ILoggerFactory loggerFactory, IPlayerManager playerManager, IRemotePlayerDiscoverer remotePlayerDiscoverer)
            : base(loggerFactory, playerManager, remotePlayerDiscoverer)
        {
            AspectRatioCommand = new MvxCommand(DoSwitchAspectRatio);
            SkipBackwardCommand = new MvxCommand(DoSkipBackwardCommand);
            SkipForwardCommand = new MvxCommand(DoSkipForwardCommand);
            AudioTracksCommand = new MvxCommand(() => AudioTracks = PlayerManager.AudioTracks);
            SubtitleCommand = new MvxCommand(() => SubtitleTracks = PlayerManager.Subtitles);
            SelectAudioTrackCommand = new MvxCommand<TrackDescription>(PlayerManager.SetAudioTrack);
            SelectSubtitleCommand = new MvxCommand<TrackDescription>(PlayerManager.SetSubtitleTrack);
            InfoCommand = new MvxCommand(() => IsInfoShown = !IsInfoShown);
            ShowHideViewsCommand = new MvxCommand(() => AreViewsShown = !AreViewsShown);
        }

        /// <summary>
        /// Gets or sets the aspect ratio command.
        /// </summary>
        /// <value>
        /// The aspect ratio command.
        /// </value>
        public IMvxCommand AspectRatioCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the skip backward command.
        /// </summary>
        /// <value>
        /// The skip backward command.
        /// </value>
        public IMvxCommand SkipBackwardCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the skip forward command.
        /// </summary>
        /// <value>
        /// The skip forward command.
        /// </value>
        public IMvxCommand SkipForwardCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the audio tracks command.
        /// </summary>
        /// <value>
        /// The audio tracks command.
        /// </value>
        public IMvxCommand AudioTracksCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the information command.
        /// </summary>
        /// <value>
        /// The information command.
        /// </value>
        public IMvxCommand InfoCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the subtitle command.
        /// </summary>
        /// <value>
        /// The subtitle command.
        /// </value>
        public IMvxCommand SubtitleCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets the audio tracks command, which the audio tracks panel runs as it opens.
        /// </summary>
        public IMvxCommand ShowAudioTracksViewCommand { [MethodImpl(MethodImplOptions.NoInlining)] get => AudioTracksCommand; }

        /// <summary>
        /// Gets the subtitle command, which the subtitles panel runs as it opens.
        /// </summary>
        public IMvxCommand ShowSubtitlesViewCommand { [MethodImpl(MethodImplOptions.NoInlining)] get => SubtitleCommand; }

        /// <summary>
        /// Gets or sets the command that plays the given audio track.
        /// </summary>
        public IMvxCommand SelectAudioTrackCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the command that shows the given subtitle track.
        /// </summary>
        public IMvxCommand SelectSubtitleCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the show hide views command.
        /// </summary>
        public IMvxCommand ShowHideViewsCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets the audio tracks of the media, as the audio tracks command last read them.
        /// </summary>
        public List<TrackDescription> AudioTracks { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref audioTracks, value); get => audioTracks; }

        /// <summary>
        /// Gets the subtitle tracks of the media, as the subtitle command last read them.
        /// </summary>
        public List<TrackDescription> SubtitleTracks { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref subtitleTracks, value); get => subtitleTracks; }

        /// <summary>
        /// Gets a value indicating whether the information panel is shown.
        /// </summary>
        public bool IsInfoShown { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref isInfoShown, value); get => isInfoShown; }

        /// <summary>
        /// Gets a value indicating whether the player's controls are shown.
        /// </summary>
        public bool AreViewsShown { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref areViewsShown, value); get => areViewsShown; }

        /// <summary>
        /// Does the switch aspect ratio.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoSwitchAspectRatio()
        {
            // Each call moves to the next AspectRatio value, wrapping after the last one.
            logger.LogDebug("DoSwitchAspectRatio");

            PlayerManager.CycleAspectRatios();
        }

        /// <summary>
        /// Does the skip backward command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoSkipBackwardCommand()
        {
            // Back 180 seconds; Seek clamps at the start, so from 2:00 it lands at 0:00.
            PlayerManager.Seek(TimeSpan.FromSeconds(180), false);
        }

        /// <summary>
        /// Does the skip forward command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoSkipForwardCommand()
        {
            // Forward 120 seconds using Seek's default direction; Seek keeps the result 100 ms
            // short of the end.
            PlayerManager.Seek(TimeSpan.FromSeconds(120));
        }
    }
}
