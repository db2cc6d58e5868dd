/*
 * Asynchronous navigation targets: home, a playlist's sections or the playlist itself, the mini or
 * fullscreen player for a PlayerInfoDecorator, and a section's live channels; each call takes an
 * optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;

namespace MyTV.Core.Contracts
{
	public interface INavigationManager
	{
		Task NavigateHomeAsync(CancellationToken token = default);
		Task NavigateSectionsAsync(Playlist playlist, CancellationToken token = default);
		Task NavigatePlaylistAsync(Playlist playlist, CancellationToken token = default);
		Task NavigateMiniPlayer(PlayerInfoDecorator decorator, CancellationToken token = default);
		Task NavigateFullscreenPlayer(PlayerInfoDecorator decorator, CancellationToken token = default);
		Task NavigateLiveChannels(Section section, CancellationToken token = default);
	}
}
