using MvvmCross.ViewModels;

namespace MyTV.Core.ViewModels
{
	public class FavoritesTabViewModel : MvxNavigationViewModel
	{
		/// <summary>
		/// Does not call the base method, so nothing runs on appearing.
		/// </summary>
		public override void ViewAppearing()
		{
		}
	}
}
