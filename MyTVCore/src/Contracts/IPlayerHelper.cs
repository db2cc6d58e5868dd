/*
 * Prepares a PlayerInfoDecorator asynchronously; the optional token can cancel the preparation.
 */
using System.Threading;
using System.Threading.Tasks;
using MyTV.Core.Decorators;

namespace MyTV.Core.Contracts
{
    public interface IPlayerHelper
    {
        Task PrepareAsync(PlayerInfoDecorator decorator, CancellationToken token = default);
    }
}
