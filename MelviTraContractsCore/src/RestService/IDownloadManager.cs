using System;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.ServiceModel;

namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// Runs the queued downloads.
    /// </summary>
    public interface IDownloadManager
    {
        /// <summary>
        /// The status of the channel's download; none when it is not queued.
        /// </summary>
        DownloadStatus? GetDownloadStatus(Channel channel);

        /// <summary>
        /// The progress of the channel's download; none when it is not queued.
        /// </summary>
        DownloadProgress GetDownloadProgress(Channel channel);

        /// <summary>
        /// Raised with a download's progress each time it reports.
        /// </summary>
        event EventHandler<DownloadProgress> ProgressChanged;
    }
}
