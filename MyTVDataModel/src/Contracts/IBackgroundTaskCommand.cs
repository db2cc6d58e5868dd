namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Writes the state of a background task, such as a programme update, as it runs.
    /// </summary>
    public interface IBackgroundTaskCommand : ICommand<BackgroundTask>
    {
        /// <summary>
        /// Stores a new background task.
        /// </summary>
        /// <param name="backgroundTask">The background task.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The stored background task, with its identifier.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<BackgroundTask> CreateBackgroundTask(BackgroundTask backgroundTask, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Stores the new state of a stored background task.
        /// </summary>
        /// <param name="backgroundTask">The background task.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task UpdateBackgroundTask(BackgroundTask backgroundTask, CancellationToken cancellationToken = default(CancellationToken));
    }
}
