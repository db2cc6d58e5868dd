using LibVLCSharp.Shared.Structures;
using MvvmCross.Commands;
using System.Collections.Generic;

namespace MelviTra.Player.Core.ViewModels
{
    /// <summary>
    /// What the subtitles panel shows and runs.
    /// </summary>
    public interface ISubtitlesViewModel
    {
        /// <summary>
        /// Gets the subtitle tracks of the media, as the show command last read them.
        /// </summary>
        List<TrackDescription> SubtitleTracks { get; }

        /// <summary>
        /// Gets the command that reads the subtitle tracks for the panel.
        /// </summary>
        IMvxCommand ShowSubtitlesViewCommand { get; }

        /// <summary>
        /// Gets the command that shows the given subtitle track.
        /// </summary>
        IMvxCommand SelectSubtitleCommand { get; }
    }
}
