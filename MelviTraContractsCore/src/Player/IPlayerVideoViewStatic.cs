using System;

namespace MelviTra.Contracts.Core.Player
{
    /// <summary>
    /// A video view that hands the player the native handles to draw into.
    /// </summary>
    public interface IPlayerVideoViewStatic : IPlayerVideoView
    {
        IntPtr Hwnd { get; }

        IntPtr NsObject { get; }
    }
}
