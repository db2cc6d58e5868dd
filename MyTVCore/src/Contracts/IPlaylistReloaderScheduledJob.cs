using MelviTra.Contracts.Core.JobManager;

namespace MyTV.Core.Contracts
{
	/// <summary>
	/// Queues a reload of each playlist whose auto-reload time has come.
	/// </summary>
	public interface IPlaylistReloaderScheduledJob : IJob
	{
	}
}
