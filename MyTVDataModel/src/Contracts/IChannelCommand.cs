namespace MyTV.DataModel.Contracts
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Writes channels, for one the favourite flag a user sets.
    /// </summary>
    public interface IChannelCommand : ICommand<Channel>
    {
        /// <summary>
        /// Stores the changes of stored channels.
        /// </summary>
        /// <param name="channels">The channels.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The channels.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Channel>> UpdateChannels(Channel[] channels, CancellationToken cancellationToken = default(CancellationToken));
    }
}
