using MvvmCross.Navigation;

namespace MyTV.Core.NavigationManager
{
    /// <summary>
    /// The app's navigation entry points over the registered navigation service.
    /// </summary>
    public class NavigationManager : BaseNavigationManager
    {
        public NavigationManager(IMvxNavigationService navigationService) : base(navigationService)
        {
        }
    }
}
