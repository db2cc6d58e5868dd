namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Prunes guide data by removing programmes that end before endDate. Recursive defaults to
    /// false here, unlike SaveAsync.
    /// </summary>
    public interface IProgrammeCommand : ICommand<Programme>
    {
        /// <summary>
        /// Deletes the programmes before the specified end date.
        /// </summary>
        /// <param name="endDate">The end date.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task DeleteProgrammesAsync(DateTime endDate, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false);
    }
}
