namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MelviTra.Contracts.Core.DataModel;
    using MyTV.ServiceModel.Contracts;

    /// <summary>
    /// Non-generic base, so callers can delete by id and listen for changes without knowing the
    /// record type. Delete is shallow unless recursive is set, while SaveAsync defaults the other
    /// way.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Occurs when [data model changed].
        /// </summary>
        event EventHandler DataModelChanged;

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task DeleteAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false);
    }
    /// <summary>
    /// SaveAsync returns a record rather than nothing. SaveAllAsync takes no recursive flag, so how
    /// deep it saves is fixed by the implementation.
    /// </summary>
    public interface ICommand<TDto> : ICommand where TDto : class, IDataTransferObject
    {
        /// <summary>
        /// Saves the asynchronous.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<TDto> SaveAsync(TDto item, CancellationToken cancellationToken = default(CancellationToken), bool recursive = true);

        /// <summary>
        /// Saves all asynchronous.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<TDto>> SaveAllAsync(ICollection<TDto> items, CancellationToken cancellationToken = default(CancellationToken));
    }
}
