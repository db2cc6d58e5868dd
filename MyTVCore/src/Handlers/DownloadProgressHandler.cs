/*
 * Writes download progress reports onto the stored download items they belong to. Each report is
 * matched to a stored item by the file name it saves to. The report is logged either way. When a
 * match exists, its byte counts and the given status are copied onto the item's progress state and
 * the item is saved again. A report with no matching item changes nothing in storage.
 */
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;
using MyTV.Core.AutoMappings;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Core.Handlers
{
    public class DownloadProgressHandler : IDownloadProgressHandler
    {
        private readonly ILogger<DownloadProgressHandler> logger;
        private readonly IDownloadItemQuery downloadItemQuery;
        private readonly IDownloadItemCommand downloadItemCommand;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DownloadProgressHandler(ILogger<DownloadProgressHandler> logger
             , IDownloadItemQuery downloadItemQuery, IDownloadItemCommand downloadItemCommand)
        {
            this.logger = logger;
            this.downloadItemQuery = downloadItemQuery;
            this.downloadItemCommand = downloadItemCommand;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task OnDownloadProgressAsync(
            DownloadProgress downloadProgress,
            DownloadStatus status,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The file name to save is the only key linking a progress report to its stored item,
            // so two items sharing a file name would receive the same reports.
            DownloadItem download = await downloadItemQuery.GetByFileNameAsync(downloadProgress.FileNameToSave, cancellationToken).ConfigureAwait(false);

            logger.LogInformation($"OnDownloadProgress -> {downloadProgress.DownloadedLength}/{ downloadProgress.TotalBytesLength}\r\n{downloadProgress.FileNameToSave}\r\n----\r\n{downloadProgress.Uri}");

            // An unknown file name yields null, and the report is then only logged.
            if (download != null)
            {
                download.State.Progress.TotalBytesLength = downloadProgress.TotalBytesLength;
                download.State.Progress.DownloadedLength = downloadProgress.DownloadedLength;
                download.State.Progress.Status = status;
                
                // Saved only after all three fields are set, so the stored progress never mixes
                // old and new values from one report.
                await downloadItemCommand.SaveAsync(download, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
