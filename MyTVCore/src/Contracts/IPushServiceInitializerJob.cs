using MelviTra.Contracts.Core.JobManager;

namespace MyTV.Core.Contracts
{
	/// <summary>
	/// Sets up push notifications at start.
	/// </summary>
	public interface IPushServiceInitializerJob : IJob
	{
	}
}
