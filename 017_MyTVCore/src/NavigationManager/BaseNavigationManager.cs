using MyTV.Core.Contracts;
using MyTV.Core.ViewModels;
using MyTV.ServiceModel;
using MyTV.Services.Contracts;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading;
using System.Threading.Tasks;
using static MyTV.Core.Constants.MyTVConstants;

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

        public async Task ChangePlaylistAsync(Playlist playlist, CancellationToken token)
        {
            await this.navigationService.Navigate<ShopViewModel>(cancellationToken: token);
        }
    }
}
