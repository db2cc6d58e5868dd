// Stand-in for the phone's player options: the core's options (MelviTraPlayerCore's PlayerConfig), with video
// and audio going to LibVLC's dummy outputs, as this machine has no screen or sound.
using System.Linq;
using MelviTra.Contracts.Core.Player;
using MelviTra.Player.Core.Config;

namespace MyTV.Host
{
    public class HostPlayerConfig : IPlayerConfig
    {
        public string[] Options => new PlayerConfig().Options.Concat(new[] { "--vout=dummy", "--aout=dummy" }).ToArray();
    }
}
