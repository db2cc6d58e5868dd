/*
 * Imports a playlist, retrieves one by ticket id with optional password and name, or reloads one;
 * AddPlaylistCodeViewModel calls RetrieveAsync with the trimmed code, password and name.
 */
using System.Threading;
using System.Threading.Tasks;
using MyTV.ServiceModel;

namespace MyTV.Core.Contracts
{
	public interface IPlaylistRetriever
	{
		Task ImportAsync(Playlist playlist, bool showLoading, CancellationToken token = default);
		Task RetrieveAsync(string ticketId, CancellationToken token = default, string password = null, string name = null);
		Task ReloadAsync(Playlist playlist, bool promptErrors, CancellationToken token = default);
	}
}
