using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.Backend.ServiceModel;
using MyTV.Core.Models;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// Picker for the guide refresh rate; the caller treats a null result as no choice.
	/// </summary>
	public class CustomEpgRefreshRateViewModel : MvxNavigationViewModel, IMvxViewModel<IList<CustomEpgRefreshRate>, Selection<CustomEpgRefreshRate>>
	{
		public CustomEpgRefreshRateViewModel()
		{
			SelectCommand = new MvxCommand<CustomEpgRefreshRate>(item => NavigationService.Close(this, new Selection<CustomEpgRefreshRate>(item)));
		}

		public TaskCompletionSource<object> CloseCompletionSource { set; get; }

		/// <summary>
		/// The values offered, as the caller gave them.
		/// </summary>
		public IList<CustomEpgRefreshRate> Items { get; private set; }

		/// <summary>
		/// Closes the picker with the chosen value.
		/// </summary>
		public IMvxCommand<CustomEpgRefreshRate> SelectCommand { get; }

		public void Prepare(IList<CustomEpgRefreshRate> parameter)
		{
			Items = parameter;
		}
	}
}
