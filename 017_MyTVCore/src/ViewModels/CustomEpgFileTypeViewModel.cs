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
	/// Picker for the guide file type; the caller treats a null result as no choice.
	/// </summary>
	public class CustomEpgFileTypeViewModel : MvxNavigationViewModel, IMvxViewModel<IList<CustomEpgFileType>, Selection<CustomEpgFileType>>
	{
		public CustomEpgFileTypeViewModel()
		{
			SelectCommand = new MvxCommand<CustomEpgFileType>(item => NavigationService.Close(this, new Selection<CustomEpgFileType>(item)));
		}

		public TaskCompletionSource<object> CloseCompletionSource { set; get; }

		/// <summary>
		/// The values offered, as the caller gave them.
		/// </summary>
		public IList<CustomEpgFileType> Items { get; private set; }

		/// <summary>
		/// Closes the picker with the chosen value.
		/// </summary>
		public IMvxCommand<CustomEpgFileType> SelectCommand { get; }

		public void Prepare(IList<CustomEpgFileType> parameter)
		{
			Items = parameter;
		}
	}
}
