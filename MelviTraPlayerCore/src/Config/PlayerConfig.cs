using MelviTra.Contracts.Core.Player;
using System.Runtime.CompilerServices;

namespace MelviTra.Player.Core.Config
{
    /// <summary>
    /// The player configuration class which contains special arguments for libvlc.
    /// </summary>
    /// <seealso cref="MelviTra.Contracts.Core.Player.IPlayerConfig" />
    public class PlayerConfig : IPlayerConfig
    {
        /// <summary>
        /// The arguments that we pass to VLC. Read more from https://wiki.videolan.org/VLC_command-line_help/.
        /// </summary>
        public string[] Options { [MethodImpl(MethodImplOptions.NoInlining)] get { return new string[] { "--verbose=2", "--avcodec-hw=any", ":aout=opensles" }; } }
    }
}
