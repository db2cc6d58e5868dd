// Stand-in for MelviTra's PlayerVideoView (a LibVLCSharp VideoView on the phone): there is no screen,
// so the view only holds the player it is given.
using LibVLCSharp.Shared;
using MelviTra.Contracts.Core.Player;

namespace MyTV.Host
{
    public class HostPlayerVideoView : IPlayerVideoView
    {
        public MediaPlayer MediaPlayer { get; set; }
    }
}
