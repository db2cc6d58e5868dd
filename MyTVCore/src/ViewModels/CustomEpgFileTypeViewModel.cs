/*
 * Picker screen for the custom guide's file type, opened from CustomEpgViewModel with every
 * CustomEpgFileType and awaited there for a Selection result.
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
	public class CustomEpgFileTypeViewModel : MvxNavigationViewModel, IMvxViewModel<IList<CustomEpgFileType>, Selection<CustomEpgFileType>>
	{
		public TaskCompletionSource<object> CloseCompletionSource { set; get; }

		public void Prepare(IList<CustomEpgFileType> parameter)
		{
		}
	}
}
