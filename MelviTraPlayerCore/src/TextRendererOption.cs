namespace MelviTra.Player.Core
{
    /// <summary>
    /// Reference: https://code.videolan.org/videolan/vlc/-/blob/master/include/vlc/libvlc_media.h#L1938-1950
    /// </summary>
    internal enum TextRendererOption
    {
        /// <summary>
        /// The font
        /// </summary>
        Font = 0,

        /// <summary>
        /// The font size
        /// </summary>
        FontSize = 1,

        /// <summary>
        /// The font color
        /// </summary>
        FontColor = 2,

        /// <summary>
        /// The font force bold
        /// </summary>
        FontForceBold = 3,
    }
}
