/*
 * Hosts one section's live channel list and EPG grid. Prepare stores the section passed in by
 * navigation. The first appearance of the view navigates to LiveChannelsViewModel and then to
 * EPGGridViewModel with that section before raising SetupCompleted; later appearances do nothing
 * because ViewModelSetupCompleted stays true.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MelviTra.Contracts.Core;
using MelviTra.Player.Core;
using MelviTra.RestService.Core;
using MelviTra.ServiceModel.Core;
using MyTV.Core.Decorators;
using MyTV.RestService;
using MyTV.DataModel;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MoreLinq;
using MyTV.Backend.Parser;

namespace MyTV.Core.ViewModels
{
    public partial class LiveChannelsParentViewModel : MvxNavigationViewModel<Section>
    {
        public Section Section { get; private set; }
        
        public bool ViewModelSetupCompleted { get; private set; }

        /// <summary>
        /// Raised once the section's channel list and EPG grid have been shown.
        /// </summary>
        public event EventHandler SetupCompleted;
        
        public override void Prepare(Section parameter)
        {
            Section = parameter;
        }
        
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            if (!ViewModelSetupCompleted)
            {
                // Set before the await, so an appearance during the two navigations does not start
                // them a second time.
                ViewModelSetupCompleted = true;
                await DoSectionCommand(Section);
            }
        }

        /// <summary>
        /// Shows the channel list and the EPG grid of the section inside this screen.
        /// </summary>
        private async Task DoSectionCommand(Section section)
        {
            await NavigationService.Navigate<LiveChannelsViewModel, Section>(section);
            // The grid navigation starts only after the channel list navigation has completed, and
            // subscribers hear SetupCompleted after both.
            await NavigationService.Navigate<EPGGridViewModel, Section>(section);
            SetupCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
