using System;
using System.Runtime.CompilerServices;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MelviTra.Contracts.Core;
using MelviTra.Contracts.Core.WeakEvents;
using MelviTra.DataModel.Core;
using MelviTra.Player.Core;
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
using MyTV.ServiceModel.Settings;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.Messenger.WeakSubscription;
using MvvmCross.Commands.WeakSubscription;
using MelviTra.Player.Core.PlayerBuilder;
using MyTV.ServiceModel.Extensions;
using Xamarin.Essentials;
using MyTV.StreamHandling.Subtitles;
using MyTV.StreamHandling.Subtitles.Model;

namespace MyTV.Core.ViewModels
{
    public class LiveChannelsViewModel : BaseChannelsViewModel<LiveChannelDecorator>
    {
        /// <summary>
        /// Reads Stopped until the first state message arrives.
        /// </summary>
        public BackgroundTaskState BackgroundTaskState { get; private set; } = BackgroundTaskState.Stopped;

        public event EventHandler<LiveChannelDecorator> ReminderRequested;
        
        /// <summary>
        /// Keeps only the most recent state, and no property change notification is raised here.
        /// </summary>
        private void OnMessagingBackgroundTaskStateRequested(object s, BackgroundTaskState e)
        {
            BackgroundTaskState = e;
        }
    }
}
