/*
 * On its view's first appearance, opens the live, VOD and series recents screens one after
 * another; a flag makes every later appearance run only the base handler.
 */
using MyTV.Backend.Enums;
using MyTV.DataModel;
using MyTV.ServiceModel;
using Humanizer;
using MoreLinq;
using MvvmCross.Commands;
using System.Runtime.CompilerServices;
using MyTV.Core.Decorators;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MelviTra.Zipper.Core;

namespace MyTV.Core.ViewModels
{
    public class RecentsTabViewModel : MvxNavigationViewModel
    {
        private bool tabsShown;

        /// <summary>
        /// The first appearance shows the three tabs (live, VOD, series) of the recents.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            if (tabsShown)
                return;

            // Set before the awaits, so an appearance that comes while the navigations are still
            // running does not start them a second time.
            tabsShown = true;
            await NavigationService.Navigate<LiveRecentsViewModel>();
            await NavigationService.Navigate<VodRecentsViewModel>();
            await NavigationService.Navigate<TvSerieRecentsViewModel>();
        }
    }
}
