namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel.Contracts;

    /// <summary>
    /// Shared reads. GetSingleAsync returns null for an unknown id. Both reads are shallow unless
    /// recursive is set, in which case child records are loaded too. GetAllAsync returns a
    /// sequence, while the specific queries return arrays.
    /// </summary>
    public interface IQuery<TDto> where TDto : class, IDataTransferObject
    {
        /// <summary>
        /// Gets a single element based on its primary key.
        /// </summary>
        /// <param name="id">Primary key.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        /// <returns>
        /// One element or null if the element is not found.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<TDto> GetSingleAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false);

        /// <summary>
        /// Gets all elements.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        /// <returns>
        /// A collection of all elements.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<TDto>> GetAllAsync(CancellationToken cancellationToken = default(CancellationToken), bool recursive = false);
    }
}
