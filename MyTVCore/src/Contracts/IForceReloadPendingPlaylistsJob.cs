using MelviTra.Contracts.Core.JobManager;

namespace MyTV.Core.Contracts
{
	/// <summary>
	/// Reloads the playlists still waiting to be processed, again and again in the app's process.
	/// </summary>
	public interface IForceReloadPendingPlaylistsJob : IJob
	{
	}
}
