namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;
    using MyTV.ServiceModel.Enums;

    /// <summary>
    /// Reads stored background tasks. Both lookups return a single task, so if several stored tasks
    /// match, the implementation decides which one comes back. GetByEntityUrn has no Async suffix
    /// but is awaited like the other.
    /// </summary>
    public interface IBackgroundTaskQuery : IQuery<BackgroundTask>
    {
        /// <summary>
        /// Gets the background task based on its type.
        /// </summary>
        /// <param name="backgroundTaskType">Type of the background task.</param>
        /// <param name="token">The token.</param>
        /// <returns>The background task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<BackgroundTask> GetByBackgroundTaskTypeAsync(BackgroundTaskType backgroundTaskType,
            CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Gets the background task corresponding to the specified entity URN and BackgroundTaskType parameters.
        /// </summary>
        /// <param name="entityUrn">The entity URN.</param>
        /// <param name="backgroundTaskType">Type of the background task.</param>
        /// <param name="token">The token.</param>
        /// <returns>The background task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<BackgroundTask> GetByEntityUrn(string entityUrn, BackgroundTaskType backgroundTaskType,
            CancellationToken token = default(CancellationToken));
    }
}
