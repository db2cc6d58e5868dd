using System.Threading;
using System.Threading.Tasks;

namespace MelviTra.Contracts.Core.ServiceDesk
{
    /// <summary>
    /// Raises requests at the help desk on behalf of a customer.
    /// </summary>
    public interface IServiceDesk
    {
        /// <summary>
        /// Returns the issue key of the new request.
        /// </summary>
        Task<string> CreateRequestAsync(string behalfOf, string summary, string description, CancellationToken token);
    }
}
