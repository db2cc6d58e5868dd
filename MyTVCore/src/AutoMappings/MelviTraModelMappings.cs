using MelviTra.ServiceModel.Core;
using MyTV.ServiceModel;
using Newtonsoft.Json;

namespace MyTV.Core.AutoMappings
{
    /// <summary>
    /// Maps this app's service models to the MelviTra models the download managers keep.
    /// </summary>
    public static class MelviTraModelMappings
    {
        public static DownloadingItem ToMelviTraModel(this DownloadItem downloadItem)
        {
            return new DownloadingItem
            {
                Name = downloadItem.Name,
                Id = downloadItem.Id,
                EntityUrn = downloadItem.EntityUrn,
                Url = downloadItem.Url
            };
        }

        /// <summary>
        /// The model as JSON, for the log; indented on several lines when asked.
        /// </summary>
        public static string Dump(this DownloadingItem downloadingItem, bool indented)
        {
            return JsonConvert.SerializeObject(downloadingItem, indented ? Formatting.Indented : Formatting.None);
        }
    }
}
