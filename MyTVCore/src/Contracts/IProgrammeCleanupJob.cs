using MelviTra.Contracts.Core.JobManager;

namespace MyTV.Core.Contracts
{
	/// <summary>
	/// Deletes programmes that ended long ago.
	/// </summary>
	public interface IProgrammeCleanupJob : IJob
	{
	}
}
