/*
 * Sends a menu tab whose destination type is Internal to the internal repository, resolved from
 * the IoC container, to update. Tabs with any other destination type are left alone.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Enums;
using MyTV.Core.Extensions;
using MyTV.Core.Interfaces;
using MyTV.Core.Models;
using MyTV.Core.Repositories;
using MyTV.Core.Services;

namespace MyTV.Core.ViewModels
{
    public class MenuTabsViewModel : MvxNavigationViewModel
    {
        private static void DoGotoMenuTab(MenuTab menuTab)
        {
            if (menuTab.DestinationType == MenuDestinationType.Internal)
            {
                Mvx.IoCProvider.Resolve<IInternalRepository>().UpdateMenuTab(menuTab);
            }
        }
    }
}
