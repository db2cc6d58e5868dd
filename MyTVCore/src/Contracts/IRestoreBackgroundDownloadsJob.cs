using MelviTra.Contracts.Core.JobManager;

namespace MyTV.Core.Contracts
{
	/// <summary>
	/// Takes up again, at start, the downloads the phone was running in the background.
	/// </summary>
	public interface IRestoreBackgroundDownloadsJob : IJob
	{
	}
}
