using System;
using System.Collections.Generic;
using LibVLCSharp.Shared;
using LibVLCSharp.Shared.Structures;
using MelviTra.ServiceModel.Core.Enums;
using MelviTra.ServiceModel.Core.EventArgs;

namespace MelviTra.Contracts.Core.Player
{
    /// <summary>
    /// The app's player on LibVLC: playback, seeking, aspect ratios, audio and subtitle tracks,
    /// the renderer (casting) and the events of the playing media.
    /// </summary>
    public interface IPlayerManager : IPlayer
    {
        LibVLC LibVlc { get; }

        MediaPlayer MediaPlayer { get; }

        AspectRatio[] SupportedAspectRatios { get; }

        string AspectRatio { get; set; }

        List<TrackDescription> AudioTracks { get; }

        List<TrackDescription> Subtitles { get; }

        Uri CurrentMediaUri { get; }

        TrackDescription CurrentAudioTrack { get; }

        TrackDescription CurrentSubtitleTrack { get; }

        /// <summary>
        /// The media's length in milliseconds; 0 while unknown or for a live stream.
        /// </summary>
        long Length { get; }

        TimeSpan TimeSpanPosition { get; }

        bool IsPaused { get; }

        bool IsStopped { get; }

        event EventHandler<MediaPlayerTimeChangedWithMediaEventArgs> TimeChanged;

        event EventHandler<MediaPlayerLengthChangedWithMediaEventArgs> LengthChanged;

        event EventHandler<MediaPlayerMediaEventArgs> Playing;

        event EventHandler<MediaPlayerMediaEventArgs> Paused;

        event EventHandler<MediaPlayerMediaEventArgs> Stopped;

        void CycleAspectRatios();

        void Seek(TimeSpan timeSpan, bool forward = true);

        void SetRenderer(RendererItem rendererItem);

        void SetAudioTrack(TrackDescription trackDescription);

        void SetSubtitleTrack(TrackDescription trackDescription);

        void StopDummyPlayer();
    }
}
