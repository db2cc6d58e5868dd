/*
 * Persists download items through the AutoMapper-based base command, which maps service-model
 * items to database rows, and adds one bulk update that marks every pending or downloading row as
 * cancelled before raising the change notification.
 */
namespace MyTV.DataModel.Commands
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MelviTra.Contracts.Core.DataModel;
    using MelviTra.ServiceModel.Core.Enums;
    using global::AutoMapper;
    using Microsoft.Extensions.Logging;
    using MyTV.DataModel.Contracts;
    using MyTV.DataModel.Dao;
    using MvvmCross.Base;
    using MyTV.ServiceModel.Enums;

    /// <summary>
    /// Saving and deleting come from the base command; this class adds only the status update.
    /// </summary>
    public class DownloadItemCommand : AutoMapperCommand<ServiceModel.DownloadItem, DbDownloadItem>, IDownloadItemCommand
    {
        private readonly IDatabaseManager databaseManager;

        public DownloadItemCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
            this.databaseManager = databaseManager;
        }

        /// <summary>
        /// Downloads left pending or downloading, for one by an app that stopped, end as cancelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task MarkPendingAndDownloadingAsCanceled(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The placeholders bind in order: Cancelled fills SET, while Pending and Downloading
            // fill the IN list, so rows in any other status keep their status.
            await databaseManager.GetReadWriteConnection().ExecuteAsync("UPDATE [DbDownloadItem] SET [DownloadStatus] = ? WHERE [DownloadStatus] IN (?, ?)", DownloadStatus.Cancelled, DownloadStatus.Pending, DownloadStatus.Downloading).ConfigureAwait(false);
            // Raised once after the whole update rather than once per row.
            RaiseDataModelChanged();
        }
    }
}
