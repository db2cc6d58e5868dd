using MelviTra.ServiceModel.Core.Enums;
using System.Runtime.CompilerServices;

namespace MelviTra.Player.Core
{
    /// <summary>
    /// The LibVLC aspect ratio string of each <see cref="AspectRatio"/>.
    /// </summary>
    internal static class AspectRatioExtensions
    {
        /// <summary>
        /// "16:9" for _16_9 and so on; null for Fill, which is LibVLC's default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetDescription(this AspectRatio aspectRatio)
        {
            if (aspectRatio == AspectRatio.Fill)
                return null;

            return aspectRatio.ToString().TrimStart('_').Replace('_', ':');
        }
    }
}
