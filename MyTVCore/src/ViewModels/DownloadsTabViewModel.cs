/*
 * Downloads tab screen; its appearance handler runs no code.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
	public class DownloadsTabViewModel : MvxNavigationViewModel
	{
		public override void ViewAppearing()
		{
		}
	}
}
