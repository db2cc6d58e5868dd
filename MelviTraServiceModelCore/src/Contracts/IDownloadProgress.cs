/*
 * Extends stream-progress reporting with a separate callback for download status changes.
 */
using MelviTra.ServiceModel.Core.Enums;
using System;

namespace MelviTra.ServiceModel.Core.Contracts
{
    public interface IDownloadProgress : IProgress<StreamProgress>
    {
        void ReportDownloadStatus(DownloadStatus value);
    }
}
