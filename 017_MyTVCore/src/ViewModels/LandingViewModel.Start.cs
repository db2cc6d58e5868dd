using System.Threading.Tasks;
using MelviTra.Contracts.Core.JobManager;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;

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
	    private readonly INavigationManager navigationManager;

	    public LandingViewModel(IJobManager jobManager, INavigationManager navigationManager)
	    {
	        this.jobManager = jobManager;
	        this.navigationManager = navigationManager;
	    }

	    public override Task Initialize() => Task.Run(this.jobManager.Register);

	    /// <summary>
	    /// Once the start-up jobs have run, the app goes home.
	    /// </summary>
	    public override async void ViewAppeared()
	    {
	        base.ViewAppeared();
	        await this.navigationManager.NavigateHomeAsync();
	    }
	}
}
