namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Lock state is looked up by entity URN, the same key ILockedItemCommand deletes by; false
    /// means the entity is not locked.
    /// </summary>
    public interface ILockedItemQuery : IQuery<LockedItem>
    {
        /// <summary>
        /// Determines whether the specified entity URN is locked.
        /// </summary>
        /// <param name="entityUrn">The entity URN.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// True if the specified URN is locked, False otherwise.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<bool> IsLockedAsync(string entityUrn, CancellationToken cancellationToken = default(CancellationToken));
    }
}
