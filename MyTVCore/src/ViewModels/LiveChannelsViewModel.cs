using System;
using System.Threading.Tasks;
using MyTV.DataModel.Contracts;
using System.Runtime.CompilerServices;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MelviTra.Contracts.Core;
using MelviTra.Player.Core;
using MelviTra.RestService.Core;
using MelviTra.ServiceModel.Core;
using MyTV.Core.Decorators;
using MyTV.RestService;
using MyTV.DataModel;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MvvmCross.Plugin.Messenger;
using MelviTra.Contracts.Core.Player;
using MyTV.Core.Contracts;
using MyTV.Core.Extensions;

namespace MyTV.Core.ViewModels
{
    public class LiveChannelsViewModel : BaseChannelsViewModel<LiveChannelDecorator>
    {
        /// <summary>
        /// Reads Idle until the first state message arrives.
        /// </summary>
        public BackgroundTaskState BackgroundTaskState { get; private set; } = BackgroundTaskState.Idle;

        public event EventHandler<LiveChannelDecorator> ReminderRequested;

        /// <summary>
        /// The channel selected last; its current and next programme are loaded on selection.
        /// </summary>
        public LiveChannelDecorator CurrentLiveEventChannel { get; private set; }

        /// <summary>
        /// Loads the channel's programmes and plays it in the mini player beside the list.
        /// </summary>
        public IMvxAsyncCommand<LiveChannelDecorator> SelectChannelCommand { get; }

        private readonly INavigationManager navigationManager;
        private readonly IPlayerManager playerManager;

        public LiveChannelsViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand, INavigationManager navigationManager, IPlayerManager playerManager)
            : base(ChannelType.Live, channelQuery, channelCommand)
        {
            this.navigationManager = navigationManager;
            this.playerManager = playerManager;
            SelectChannelCommand = new MvxAsyncCommand<LiveChannelDecorator>(DoSelectChannelCommand);
        }

        /// <summary>
        /// A live channel loads its programmes within its section.
        /// </summary>
        protected override LiveChannelDecorator CreateChannelDecorator(Channel channel)
        {
            var decorator = base.CreateChannelDecorator(channel);
            decorator.Section = Section;
            return decorator;
        }

        /// <summary>
        /// A channel the player plays or pauses already goes on as it is (the view selects the
        /// current channel again to reload its programmes).
        /// </summary>
        private async Task DoSelectChannelCommand(LiveChannelDecorator decorator)
        {
            CurrentLiveEventChannel = decorator;
            RaisePropertyChanged(nameof(CurrentLiveEventChannel));
            decorator.LoadIfNeededAsync();

            if (playerManager.CurrentMediaUri == new Uri(decorator.Url) && (playerManager.IsPlaying || playerManager.IsPaused))
                return;

            await navigationManager.NavigateMiniPlayer(decorator.ToPlayerInfoDecorator(Section.PlaylistId));
        }
        
        /// <summary>
        /// Keeps only the most recent state, and no property change notification is raised here.
        /// </summary>
        private void OnMessagingBackgroundTaskStateRequested(object s, BackgroundTaskState e)
        {
            BackgroundTaskState = e;
        }
    }
}
