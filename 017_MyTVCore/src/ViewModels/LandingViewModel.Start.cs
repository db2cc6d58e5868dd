using System.Threading.Tasks;
using MelviTra.Contracts.Core.JobManager;
using MvvmCross.ViewModels;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// The start screen, which App registers as the first view model and the host shows as the
	/// window's root: it runs the start-up jobs before it appears. Its appearing logic stands in
	/// LandingViewModel.cs.
	/// </summary>
	public partial class LandingViewModel : MvxNavigationViewModel
	{
	    private readonly IJobManager jobManager;

	    public LandingViewModel(IJobManager jobManager)
	    {
	        this.jobManager = jobManager;
	    }

	    public override Task Initialize() => Task.Run(this.jobManager.Register);
	}
}
