using System.IO;
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.ServiceModel.Core;
using MyTV.ServiceModel;

namespace MyTV.Core.Extensions
{
    /// <summary>
    /// Where the files of a channel are kept on the device.
    /// </summary>
    public static class ChannelExtensions
    {
        /// <summary>
        /// Where the channel's logo is cached, by the logo's file name; none when it has no logo.
        /// </summary>
        public static string GetCacheThumbnailFilePath(this Channel channel)
        {
            return string.IsNullOrEmpty(channel.Logo) ? null : Globals.Resolver.Resolve<IFileSystem>().CombinePath("Cache", Path.GetFileName(channel.Logo));
        }
    }
}
