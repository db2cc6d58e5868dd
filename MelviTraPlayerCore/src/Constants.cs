namespace MelviTra.Player.Core
{
    /// <summary>
    /// Constants to use within the class library..
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The name of the native library (dynamiciOS vlckit).
        /// </summary>
        internal const string LibraryName = "@rpath/DynamicMobileVLCKit.framework/DynamicMobileVLCKit";
    }
}
