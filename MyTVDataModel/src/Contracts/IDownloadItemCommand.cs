namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Bulk change: in one call, every item still pending or downloading is marked canceled. It has
    /// no Async suffix.
    /// </summary>
    public interface IDownloadItemCommand : ICommand<DownloadItem>
    {
        /// <summary>
        /// Marks the pending and downloading items as canceled.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task MarkPendingAndDownloadingAsCanceled(CancellationToken cancellationToken = default(CancellationToken));
    }
}
