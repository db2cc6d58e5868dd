namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Locks can be removed by entity URN, so an item can be unlocked without knowing its id;
    /// DeleteAsync still removes by id.
    /// </summary>
    public interface ILockedItemCommand : ICommand<LockedItem>
    {
        /// <summary>
        /// Deletes the locked item by entity URN.
        /// </summary>
        /// <param name="entityUrn">The entity URN.</param>
        /// <param name="token">The token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task DeleteByEntityUrnAsync(string entityUrn, CancellationToken token = default(CancellationToken));
    }
}
