// Stand-in for MelviTraRestServiceApple's BackgroundDownloadManager (the phone's background download session, over
// NSUrlSession): the download items it keeps across starts are the ones the data layer stores.
// On a fresh install it finds none.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.RestService;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;

namespace MyTV.Host
{
    public class HostBackgroundDownloadManager : IBackgroundDownloadManager
    {
        private readonly IDownloadItemQuery downloadItemQuery;

        public HostBackgroundDownloadManager(IDownloadItemQuery downloadItemQuery)
        {
            this.downloadItemQuery = downloadItemQuery;
        }

        public Task<IEnumerable<DownloadItem>> FindAllDownloadItemsAsync(CancellationToken token = default(CancellationToken))
        {
            return this.downloadItemQuery.GetAllAsync(token);
        }
    }
}
