using System;
using System.Runtime.CompilerServices;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;
using MelviTra.Contracts.Core;
using MelviTra.Contracts.Core.WeakEvents;
using MelviTra.DataModel.Core;
using MelviTra.Player.Core;
using MelviTra.Player.Core.PlayerBuilder;
using MelviTra.Player.Core.ServiceModel;
using MelviTra.RestService.Core;
using MelviTra.ServiceDesk.Core;
using MelviTra.ServiceModel.Core;
using MyTV.Backend.ServiceModel.Response.Domain;
using MyTV.Core.Decorators;
using MyTV.Core.Messages;
using MyTV.RestService;
using MyTV.DataModel;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Extensions;
using MyTV.ServiceModel.Settings;
using MyTV.ServiceModel.Request;
using MvvmCross.Commands.WeakSubscription;
using MvvmCross.Plugin.Messenger.WeakSubscription;
using MoreLinq;
using MyTV.Backend.Parser;
using MyTV.StreamHandling.Extraction.SeekableStream;
using MyTV.StreamHandling.Subtitles;
using MyTV.StreamHandling.Subtitles.Model;

namespace MyTV.Core.ViewModels
{
    public partial class LiveChannelsParentViewModel : MvxNavigationViewModel<Section>
    {
        public Section Section { get; private set; }
        
        /// <summary>
        /// Set before the await, so a repeated ViewAppearing during DoSectionCommand does not run
        /// the setup a second time.
        /// </summary>
        public bool ViewModelSetupCompleted { get; private set; }
        
        /// <summary>
        /// MvvmCross calls Prepare before the view appears, so Section is already set by the time
        /// ViewAppearing uses it.
        /// </summary>
        public override void Prepare(Section parameter)
        {
            Section = parameter;
        }
        
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            if (!ViewModelSetupCompleted)
            {
                ViewModelSetupCompleted = true;
                await DoSectionCommand(Section);
            }
        }
    }
}
