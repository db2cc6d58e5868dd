/*
 * Asynchronously parses one input into one result, with optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IParser<in TInput, TResult>
    {
        Task<TResult> ParseAsync(TInput input, CancellationToken token = default);
    }
}
