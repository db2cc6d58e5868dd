namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Finds the recent entry for a channel. Null means the channel is not in recents, which lets
    /// callers tell a first visit from a repeat.
    /// </summary>
    public interface IRecentQuery : IQuery<Recent>
    {
        /// <summary>
        /// Gets a recent channel for a specified channel, or null if the channel is not in recents.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="token">The token.</param>
        /// <returns>The recent.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Recent> GetWithChannelAsync(Channel channel, CancellationToken token = default(CancellationToken));
    }
}
