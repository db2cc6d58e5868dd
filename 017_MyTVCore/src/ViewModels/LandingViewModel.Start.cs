using MvvmCross.ViewModels;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// The start screen, which App registers as the first view model and the host shows as the
	/// window's root. Its appearing logic stands in LandingViewModel.cs, which joins the build with
	/// the decorators it builds.
	/// </summary>
	public partial class LandingViewModel : MvxNavigationViewModel
	{
	}
}
