using MelviTra.Contracts.Core.JobManager;

namespace MyTV.Core.Contracts
{
	/// <summary>
	/// Fetches the programme guide on a schedule.
	/// </summary>
	public interface IProgrammeUpdaterScheduledJob : IJob
	{
	}
}
