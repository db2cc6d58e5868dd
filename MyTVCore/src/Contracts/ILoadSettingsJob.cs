using MelviTra.Contracts.Core.JobManager;

namespace MyTV.Core.Contracts
{
	/// <summary>
	/// Fills in the app-info settings and fetches the settings pages; runs first at start.
	/// </summary>
	public interface ILoadSettingsJob : IJob
	{
	}
}
