namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Movie details are found by entity URN, and a null result means none are stored, so callers
    /// must check for it before use.
    /// </summary>
    public interface IMovieInfoQuery : IQuery<MovieInfo>
    {
        /// <summary>
        /// Gets a single movie information associated with the specified entity URN, or null if none are found.
        /// </summary>
        /// <param name="entityUrn">The entity URN.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<MovieInfo> GetWithEntityUrnAsync(string entityUrn, CancellationToken cancellationToken = default(CancellationToken));
    }
}
