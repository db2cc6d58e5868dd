using LibVLCSharp.Shared;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MelviTra.Player.Core
{
    /// <summary>
    /// Compares renderer items by name and type, so a device found twice counts once and a
    /// deleted item matches the one kept for it.
    /// </summary>
    internal class RendererComparer : IEqualityComparer<RendererItem>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(RendererItem x, RendererItem y)
        {
            if (x == null || y == null)
                return x == y;

            return x.Name == y.Name && x.Type == y.Type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(RendererItem obj)
        {
            return (obj.Name, obj.Type).GetHashCode();
        }
    }
}
