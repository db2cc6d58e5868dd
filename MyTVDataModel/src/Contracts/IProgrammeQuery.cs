namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Guide lookups are keyed by a channel's indexable name, not its id, so a channel without a
    /// valid indexable name cannot be matched to programmes. The current and next lookups each
    /// return one programme, while today's list and both counts cover a whole day for one name.
    /// GetLastUpdateAsync returns null when no programmes are stored.
    /// GetIndexableNamesWithoutProgrammesAsync lists names that lack guide data for the given time,
    /// optionally limited to one section; its section filter comes before the token.
    /// </summary>
    public interface IProgrammeQuery : IQuery<Programme>
    {
        /// <summary>
        /// Gets the last update for the programmes, or null if none are found.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The last update value.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<DateTime?> GetLastUpdateAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the currently played programme for the specified indexable name.
        /// </summary>
        /// <param name="indexableName">The indexable name.</param>
        /// <param name="token">The token.</param>
        /// <returns>
        /// The programme.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Programme> GetCurrentProgrammeForChannelAsync(string indexableName, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Gets the immediate next programme for a specified indexable name.
        /// </summary>
        /// <param name="indexableName">The indexable name.</param>
        /// <param name="token">The token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Programme> GetNextProgrammeForChannelAsync(string indexableName, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Gets the all programmes for today.
        /// </summary>
        /// <param name="indexableName">The indexable name.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// An array of programmes.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Programme[]> GetAllForTodayAsync(string indexableName, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the number programmes remaining for today.
        /// </summary>
        /// <param name="indexableName">The indexable name.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> NumberOfProgrammesRemainingForTodayAsync(string indexableName, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the number programmes today.
        /// </summary>
        /// <param name="indexableName">The indexable name.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> NumberOfProgrammesTodayAsync(string indexableName, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the indexable names with no programmes.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <param name="sectionId">The section identifier.</param>
        /// <param name="token">The token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<string[]> GetIndexableNamesWithoutProgrammesAsync(DateTime dateTime, Guid? sectionId = null, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Total number of stored programmes across all channels.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> NumberOfProgrammesAsync(CancellationToken token = default(CancellationToken));
    }
}
