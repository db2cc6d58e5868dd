using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MelviTra.Player.Core
{
    /// <summary>
    /// Native function calls to VLCKit. 
    /// </summary>
    internal readonly struct Native
    {
        /// <summary>
        /// Sets the text renderer font size.
        /// </summary>
        /// <param name="mediaPlayer">The media player handle.</param>
        /// <param name="textRendererOption">The option.</param>
        /// <param name="fontSize">Size of the font.</param>
        [DllImport(Constants.LibraryName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "libvlc_video_set_textrenderer_int")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static extern void LibVLCMediaPlayerSetTextRendererFontSize(IntPtr mediaPlayer, int textRendererOption, int fontSize);

        /// <summary>
        /// Sets the text renderer font.
        /// </summary>
        /// <param name="mediaPlayer">The media player handle.</param>
        /// <param name="textRendererOption">The option.</param>
        /// <param name="fontName">Name of the font.</param>
        [DllImport(Constants.LibraryName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "libvlc_video_set_textrenderer_string")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static extern void LibVLCMediaPlayerSetTextRendererFont(IntPtr mediaPlayer, int textRendererOption, IntPtr fontName);

        /// <summary>
        /// Sets the font color.
        /// </summary>
        /// <param name="mediaPlayer">The media player handle.</param>
        /// <param name="textRendererOption">The option.</param>
        /// <param name="color">The color.</param>
        [DllImport(Constants.LibraryName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "libvlc_video_set_textrenderer_int")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static extern void LibVLCMediaPlayersetTextRendererFontColor(IntPtr mediaPlayer, int textRendererOption, int color);

        /// <summary>
        /// Sets the text font force bold.
        /// </summary>
        /// <param name="mediaPlayer">The media player handle.</param>
        /// <param name="textRendererOption">The option.</param>
        /// <param name="bold">if set to <c>true</c> [bold].</param>
        [DllImport(Constants.LibraryName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "libvlc_video_set_textrenderer_bool")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static extern void LibVLCMediaPlayersetTextRendererFontForceBold(IntPtr mediaPlayer, int textRendererOption, bool bold);
    }
}
