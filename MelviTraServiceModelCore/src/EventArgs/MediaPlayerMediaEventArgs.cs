using System;
using LibVLCSharp.Shared;

namespace MelviTra.ServiceModel.Core.EventArgs
{
    /// <summary>
    /// Carries the media being played: its URI and the player that plays it.
    /// </summary>
    public class MediaPlayerMediaEventArgs : System.EventArgs
    {
        public Uri Uri { get; set; }

        public MediaPlayer MediaPlayer { get; set; }
    }
}
