using System;
using MvvmCross.ViewModels;

namespace MelviTra.Contracts.Core.Player
{
    /// <summary>
    /// Finds the Chromecasts in the local network and keeps whether the app casts to one.
    /// </summary>
    public interface IRemotePlayerDiscoverer
    {
        /// <summary>
        /// The names of the Chromecasts found.
        /// </summary>
        MvxObservableCollection<string> Chromecasts { get; }

        bool IsCasting { get; }

        /// <summary>
        /// Raised with true when casting starts and false when it stops.
        /// </summary>
        event EventHandler<bool> Casting;

        void StartCasting(string rendererName);

        void StopCasting();
    }
}
