using LibVLCSharp.Shared;

namespace MelviTra.Contracts.Core.Player
{
    /// <summary>
    /// The surface the player draws its video into.
    /// </summary>
    public interface IPlayerVideoView
    {
        /// <summary>
        /// The player whose video this view shows.
        /// </summary>
        MediaPlayer MediaPlayer { get; set; }
    }
}
