/*
 * Builds the side menu as an observable list of items, each holding a localized title, an optional
 * description, a group and an async command that opens one screen. The constructor fills the list
 * in a fixed order and then inserts a downloads item when the app configuration enables downloads.
 * Selecting an item only runs that item's own command, so each destination is defined by its item.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MvvmCross.Localization;
using MyTV.Core.Contracts;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
    public class MenuViewModel : MvxNavigationViewModel
    {
        /// <summary>
        /// The downloads are listed only while the app's downloads are on.
        /// </summary>
        public MenuViewModel(IMvxTextProvider textProvider, IAppConfig appConfig)
        {
            // The order here fixes the positions that the downloads insert below relies on.
            this.MenuItems = new MvxObservableCollection<Models.MenuItem>
            {
                new Models.MenuItem
                {
                    // Titles and descriptions are looked up once, when the view model is built,
                    // and are stored as plain strings.
                    Title = textProvider.GetText("playlists"),
                    Description = textProvider.GetText("menu_playlists_description"),
                    MenuItemGroup = MenuItemGroup.Primary,
                    Command = new MvxAsyncCommand(() => this.NavigationService.Navigate<PlaylistsViewModel>())
                },
                new Models.MenuItem
                {
                    Title = textProvider.GetText("recents"),
                    Description = textProvider.GetText("menu_recents_description"),
                    MenuItemGroup = MenuItemGroup.Primary,
                    Command = new MvxAsyncCommand(() => this.NavigationService.Navigate<RecentsTabViewModel>())
                },
                new Models.MenuItem
                {
                    Title = textProvider.GetText("favourites"),
                    MenuItemGroup = MenuItemGroup.Primary,
                    Command = new MvxAsyncCommand(() => this.NavigationService.Navigate<FavoritesTabViewModel>())
                },
                new Models.MenuItem
                {
                    Title = textProvider.GetText("search"),
                    Description = textProvider.GetText("menu_search_description"),
                    MenuItemGroup = MenuItemGroup.Primary,
                    Command = new MvxAsyncCommand(() => this.NavigationService.Navigate<SearchParentViewModel, Playlist>(null))
                },
                new Models.MenuItem
                {
                    Title = textProvider.GetText("settings"),
                    Description = textProvider.GetText("menu_settings_description"),
                    MenuItemGroup = MenuItemGroup.Secondary,
                    Command = new MvxAsyncCommand(() => this.NavigationService.Navigate<SettingsViewModel>())
                }
            };
            if (appConfig.IsDownloadEnabled)
            {
                // The list holds five items at indices 0 to 4, so inserting at 4 puts downloads
                // after search and before settings, which stays last.
                this.MenuItems.Insert(4, new Models.MenuItem
                {
                    Title = textProvider.GetText("downloads"),
                    Description = textProvider.GetText("menu_downloads_description"),
                    MenuItemGroup = MenuItemGroup.Primary,
                    Command = new MvxAsyncCommand(() => this.NavigationService.Navigate<DownloadsTabViewModel>())
                });
            }
            this.SelectMenuItemCommand = new MvxCommand<Models.MenuItem>(DoGotoMenuItem);
        }

        /// <summary>
        /// The property cannot be replaced, but the collection itself can still change, as the
        /// insert above shows.
        /// </summary>
        public MvxObservableCollection<Models.MenuItem> MenuItems { get; }

        public IMvxCommand<Models.MenuItem> SelectMenuItemCommand { get; }

        #region Methods

        /// <summary>
        /// The method needs no instance state, because each item's command already captures the
        /// view model.
        /// </summary>
        private static void DoGotoMenuItem(Models.MenuItem menuItem)
        {
            // A null menu item throws here, because there is no null check.
            menuItem.Command.Execute();
        }

        #endregion
    }
}
