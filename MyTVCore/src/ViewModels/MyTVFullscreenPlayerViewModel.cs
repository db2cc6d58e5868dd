using System.Threading.Tasks;
using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core;
using Microsoft.Extensions.Logging;
using MyTV.Core.Contracts;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.ServiceModel.Enums;
using MelviTra.Player.Core;
using MyTV.Core.Decorators;
using MelviTra.Player.Core.ViewModels;
using MyTV.Core.Models;
using MyTV.Core.Extensions;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Enums;
using MyTV.Backend.ServiceModel;
using MyTV.RestService;
using MvvmCross.Commands;
using MyTV.DataModel.Contracts;

namespace MyTV.Core.ViewModels
{
    public class MyTVFullscreenPlayerViewModel : FullscreenPlayerViewModel, IMvxViewModel<PlayerInfoDecorator>
    {
        private readonly IPlayerHelper playerHelper;
        private readonly IProgrammeQuery programmeQuery;
        private readonly MvxSubscriptionToken zappingToken;
        private PlayerInfoDecorator playerInfo;

        public MyTVFullscreenPlayerViewModel(ILoggerFactory loggerFactory, IPlayerManager playerManager, IRemotePlayerDiscoverer remotePlayerDiscoverer,
            IPlayerHelper playerHelper, IMvxMessenger messenger, IProgrammeQuery programmeQuery)
            : base(loggerFactory, playerManager, remotePlayerDiscoverer)
        {
            this.playerHelper = playerHelper;
            this.programmeQuery = programmeQuery;

            // The zapping view publishes the channel chosen to play in this player.
            zappingToken = messenger.Subscribe<ZappingMessage>(OnZappingMessage);
        }

        public PlayerInfoDecorator PlayerInfoDecorator { get; private set; }

        /// <summary>
        /// What the base player plays: the decorator's media URI goes to the base's Prepare, and
        /// Initialize plays it.
        /// </summary>
        protected PlayerInfoDecorator PlayerInfo
        {
            get => playerInfo;
            set
            {
                playerInfo = value;
                Prepare(value.MediaUri);
            }
        }

        public void Prepare(PlayerInfoDecorator parameter)
        {
            // Base preparation runs before the new player info is assigned.
            BasePrepare();

            // The same object is stored twice: PlayerInfo for the base player, PlayerInfoDecorator
            // for bindings that need the app-specific type.
            PlayerInfo = parameter;
            PlayerInfoDecorator = parameter;

            // The setter is private and raises no notification, so bindings are refreshed
            // explicitly.
            RaisePropertyChanged(() => PlayerInfoDecorator);
        }

        /// <summary>
        /// The helper takes the item, with the position to resume at, before the base plays it.
        /// </summary>
        public override async Task Initialize()
        {
            await playerHelper.PrepareAsync(PlayerInfoDecorator);
            await base.Initialize();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            zappingToken.Dispose();
            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Runs the base view model's own preparation.
        /// </summary>
        private void BasePrepare() => base.Prepare();

        private async void OnZappingMessage(ZappingMessage message)
        {
            // The chosen channel plays in place of the current one, in the section it was chosen
            // from.
            var decorator = message.LiveChannelDecorator.ToPlayerInfoDecorator(PlayerInfoDecorator.Playlist?.Id);
            decorator.Section = message.Section;
            // The info panel shows the chosen channel's current and next programme.
            decorator.CurrentProgramme = await programmeQuery.GetCurrentProgrammeForChannelAsync(decorator.Channel.IndexableName);
            decorator.NextProgramme = await programmeQuery.GetNextProgrammeForChannelAsync(decorator.Channel.IndexableName);

            await playerHelper.PrepareAsync(decorator);
            Prepare(decorator);
            PlayerManager.Play(MediaUri);
        }
    }
}
