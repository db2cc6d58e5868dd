namespace MyTV.DataModel.Contracts
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Writes sections, each with its channels unless told otherwise.
    /// </summary>
    public interface ISectionCommand : ICommand<Section>
    {
        /// <summary>
        /// Stores the sections and their channels.
        /// </summary>
        /// <param name="sections">The sections.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The stored sections.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Section>> CreateSections(IEnumerable<Section> sections, CancellationToken cancellationToken = default(CancellationToken));
    }
}
