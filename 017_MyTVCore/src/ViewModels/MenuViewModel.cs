using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MyTV.Core.Extensions;
using MyTV.Core.Interfaces;
using MyTV.Core.Repositories;

namespace MyTV.Core.ViewModels
{
    public class MenuViewModel : MvxNavigationViewModel
    {
        #region Methods

        private static void DoGotoMenuItem(Models.MenuItem menuItem)
        {
            // Only internal destinations are stored; items with any other destination type are not
            // written here.
            if (menuItem.DestinationType == MenuDestinationType.Internal)
            {
                // The method is static, so the repository is resolved from the container on every
                // call.
                var _internalRepository = Mvx.IoCProvider.Resolve<IInternalRepository>();

                _internalRepository.UpdateMenuItem(menuItem);
            }
        }

        #endregion
    }
}
