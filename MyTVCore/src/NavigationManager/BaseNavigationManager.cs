/*
 * Turns app navigation requests into MvvmCross navigation calls: each method awaits one or two
 * typed Navigate calls on the service captured at construction and passes the caller's
 * cancellation token through. Playlists, sections and player decorators reach the target view
 * model as its navigation parameter.
 */
using MyTV.Core.Contracts;
using MyTV.Core.ViewModels;
using MyTV.ServiceModel;
using MyTV.Core.Decorators;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Core.NavigationManager
{
    public abstract class BaseNavigationManager : INavigationManager
    {
        private readonly IMvxNavigationService navigationService;

        protected BaseNavigationManager(IMvxNavigationService navigationService)
        {
            // A null argument falls back to the service registered in the MvvmCross IoC container.
            // Construction fails if no such service is registered.
            this.navigationService = navigationService ?? Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        }

        /// <summary>
        /// Changing a playlist and opening one both open the sections tabs for the given playlist,
        /// so the two calls behave the same.
        /// </summary>
        public async Task ChangePlaylistAsync(Playlist playlist, CancellationToken token)
        {
            await this.NavigateSectionsAsync(playlist, token);
        }

        /// <summary>
        /// Home is the menu with the playlists grid beside it.
        /// </summary>
        public async Task NavigateHomeAsync(CancellationToken token = default)
        {
            // Order matters: the menu is shown first and the playlists grid second, and if the
            // first navigation throws, the grid is never shown.
            await this.navigationService.Navigate<MenuViewModel>(cancellationToken: token);
            await this.navigationService.Navigate<PlaylistsViewModel>(cancellationToken: token);
        }

        /// <summary>
        /// The playlist's sections tabs: live, VOD and series.
        /// </summary>
        public async Task NavigateSectionsAsync(Playlist playlist, CancellationToken token = default)
        {
            await this.navigationService.Navigate<SectionsTabViewModel, Playlist>(playlist, cancellationToken: token);
        }

        public async Task NavigatePlaylistAsync(Playlist playlist, CancellationToken token = default)
        {
            await this.NavigateSectionsAsync(playlist, token);
        }

        /// <summary>
        /// The mini and fullscreen players take the same decorator type as their parameter, so one
        /// PlayerInfoDecorator can be passed to either.
        /// </summary>
        public async Task NavigateMiniPlayer(PlayerInfoDecorator decorator, CancellationToken token = default)
        {
            await this.navigationService.Navigate<MyTVMiniPlayerViewModel, PlayerInfoDecorator>(decorator, cancellationToken: token);
        }

        public async Task NavigateFullscreenPlayer(PlayerInfoDecorator decorator, CancellationToken token = default)
        {
            await this.navigationService.Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(decorator, cancellationToken: token);
        }

        /// <summary>
        /// The section becomes the parameter of the live channels parent view model.
        /// </summary>
        public async Task NavigateLiveChannels(Section section, CancellationToken token = default)
        {
            await this.navigationService.Navigate<LiveChannelsParentViewModel, Section>(section, cancellationToken: token);
        }
    }
}
