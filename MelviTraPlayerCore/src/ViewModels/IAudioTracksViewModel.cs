using LibVLCSharp.Shared.Structures;
using MvvmCross.Commands;
using System.Collections.Generic;

namespace MelviTra.Player.Core.ViewModels
{
    /// <summary>
    /// What the audio tracks panel shows and runs.
    /// </summary>
    public interface IAudioTracksViewModel
    {
        /// <summary>
        /// Gets the audio tracks of the media, as the show command last read them.
        /// </summary>
        List<TrackDescription> AudioTracks { get; }

        /// <summary>
        /// Gets the command that reads the audio tracks for the panel.
        /// </summary>
        IMvxCommand ShowAudioTracksViewCommand { get; }

        /// <summary>
        /// Gets the command that plays the given audio track.
        /// </summary>
        IMvxCommand SelectAudioTrackCommand { get; }
    }
}
