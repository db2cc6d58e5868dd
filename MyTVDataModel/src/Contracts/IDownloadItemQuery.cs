namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Reads download items. GetByUrlAsync returns an array, so one URL can map to several items,
    /// and ExistsAsync answers only whether any exist. GetByEntityUrnAsync returns a single item.
    /// Pending and downloading items come back together, the same set the download command cancels
    /// in bulk. Scheduled and standalone items are each read as their own set.
    /// </summary>
    public interface IDownloadItemQuery : IQuery<DownloadItem>
    {
        /// <summary>
        /// Indicates if the specified URL exists.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<bool> ExistsAsync(string url, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the download items by URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<DownloadItem[]> GetByUrlAsync(string url, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the pendings and the download items.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<DownloadItem[]> GetPendingsAndDownloadingsAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the scheduled.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<DownloadItem[]> GetScheduledAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the standalone items.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<DownloadItem[]> GetStandaloneAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets a download item associated with the specified entity URN.
        /// </summary>
        /// <param name="entityUrn">The entity URN</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<DownloadItem> GetByEntityUrnAsync(string entityUrn, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the download item saved to the specified file.
        /// </summary>
        /// <param name="fileName">The file the item is saved to.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<DownloadItem> GetByFileNameAsync(string fileName, CancellationToken cancellationToken = default(CancellationToken));
    }
}
