using MvvmCross.Commands;

namespace MelviTra.Player.Core.ViewModels
{
    /// <summary>
    /// What the Chromecast discoverer's list runs when a Chromecast is chosen.
    /// </summary>
    public interface IChromecastDiscovererViewModel
    {
        /// <summary>
        /// Gets the command that casts to the Chromecast of the given name.
        /// </summary>
        IMvxCommand RemotePlayerSelectedCommand { get; }
    }
}
