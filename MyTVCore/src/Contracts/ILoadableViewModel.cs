/*
 * A view model loaded asynchronously, with an optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Core.Contracts
{
	public interface ILoadableViewModel
	{
		Task LoadAsync(CancellationToken token = default);
	}
}
