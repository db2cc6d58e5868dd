using MelviTra.Contracts.Core.JobManager;

namespace MyTV.Core.Contracts
{
	/// <summary>
	/// Starts the realtime connection to the backend at start.
	/// </summary>
	public interface IRealtimeServiceInitializerJob : IJob
	{
	}
}
