using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MvvmCross.Localization;

namespace MyTV.Core.ViewModels
{
    public class MenuViewModel : MvxNavigationViewModel
    {
        public MenuViewModel(IMvxTextProvider textProvider)
        {
            this.MenuItems = new MvxObservableCollection<Models.MenuItem>
            {
                new Models.MenuItem
                {
                    Title = textProvider.GetText("playlists"),
                    Description = textProvider.GetText("menu_playlists_description"),
                    MenuItemGroup = MenuItemGroup.Primary,
                    Command = new MvxAsyncCommand(() => this.NavigationService.Navigate<PlaylistsViewModel>())
                },
                new Models.MenuItem
                {
                    Title = textProvider.GetText("settings"),
                    Description = textProvider.GetText("menu_settings_description"),
                    MenuItemGroup = MenuItemGroup.Secondary,
                    Command = new MvxAsyncCommand(() => this.NavigationService.Navigate<SettingsViewModel>())
                }
            };
            this.SelectMenuItemCommand = new MvxCommand<Models.MenuItem>(DoGotoMenuItem);
        }

        public MvxObservableCollection<Models.MenuItem> MenuItems { get; }

        public IMvxCommand<Models.MenuItem> SelectMenuItemCommand { get; }

        #region Methods

        private static void DoGotoMenuItem(Models.MenuItem menuItem)
        {
            menuItem.Command.Execute();
        }

        #endregion
    }
}
