namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// A recent is added from a channel, with an optional playback position. maxNumberOfItems
    /// defaults to 10 and bounds how many recents are kept.
    /// </summary>
    public interface IRecentCommand : ICommand<Recent>
    {
        /// <summary>
        /// Adds a new recent.
        /// </summary>
        /// <param name="channel">The channel related to the recent.</param>
        /// <param name="token">The token.</param>
        /// <param name="position">The position.</param>
        /// <param name="maxNumberOfItems">The max number of items.</param>
        /// <returns>The new recent item.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Recent> AddToRecentsAsync(Channel channel, CancellationToken token = default(CancellationToken),
            TimeSpan? position = null, int maxNumberOfItems = 10);
    }
}
