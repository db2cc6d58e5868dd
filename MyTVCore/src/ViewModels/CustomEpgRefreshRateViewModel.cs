/*
 * Picker screen for the custom guide's refresh rate, opened from CustomEpgViewModel with every
 * CustomEpgRefreshRate value and awaited there for a Selection of one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.Backend.ServiceModel;
using MyTV.Core.Models;

namespace MyTV.Core.ViewModels
{
	public class CustomEpgRefreshRateViewModel : MvxNavigationViewModel, IMvxViewModel<IList<CustomEpgRefreshRate>, Selection<CustomEpgRefreshRate>>
	{
		public TaskCompletionSource<object> CloseCompletionSource { set; get; }

		public void Prepare(IList<CustomEpgRefreshRate> parameter)
		{
		}
	}
}
