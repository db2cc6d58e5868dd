using MvvmCross.ViewModels;

namespace MyTV.Core.ViewModels
{
	public class FavoritesTabViewModel : MvxNavigationViewModel
	{
		private bool tabsShown;

		/// <summary>
		/// The first appearance shows the three tabs (live, VOD, series) of the favourites.
		/// </summary>
		public override async void ViewAppearing()
		{
			base.ViewAppearing();

			if (tabsShown)
				return;

			tabsShown = true;
			await NavigationService.Navigate<LiveFavoritesViewModel>();
			await NavigationService.Navigate<VodFavoritesViewModel>();
			await NavigationService.Navigate<TvSerieFavoritesViewModel>();
		}
	}
}
