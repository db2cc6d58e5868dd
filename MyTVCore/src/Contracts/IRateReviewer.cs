/*
 * Tells asynchronously whether to show, and shows with optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Core.Contracts
{
	public interface IRateReviewer
	{
		Task ShowAsync(CancellationToken token = default);
		Task<bool> ShouldShowAsync();
	}
}
