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

namespace MyTV.Core.ViewModels
{
    public class MyTVMiniPlayerViewModel : MiniPlayerViewModel, IMvxViewModel<PlayerInfoDecorator>
    {
        private readonly IPlayerHelper playerHelper;
        private PlayerInfoDecorator playerInfo;

        public MyTVMiniPlayerViewModel(ILoggerFactory loggerFactory, IPlayerManager playerManager, IRemotePlayerDiscoverer remotePlayerDiscoverer,
            IPlayerHelper playerHelper)
            : base(loggerFactory, playerManager, remotePlayerDiscoverer)
        {
            this.playerHelper = playerHelper;

            // Fullscreen goes on with the same item, decorated as the mini player has it.
            FullscreenCommand = new MvxAsyncCommand(() => NavigationService.Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(PlayerInfoDecorator));
        }

        public PlayerInfoDecorator PlayerInfoDecorator { get; private set; }

        /// <summary>
        /// What the base mini player plays: the decorator's media URI goes to the base's Prepare,
        /// and Initialize plays it.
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

            // One parameter fills both properties: PlayerInfo for the base mini player,
            // PlayerInfoDecorator for the app-specific type.
            PlayerInfo = parameter;
            PlayerInfoDecorator = parameter;

            // The private setter does not notify, so bindings are told of the change here.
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

        /// <summary>
        /// Runs the base view model's own preparation.
        /// </summary>
        private void BasePrepare() => base.Prepare();
    }
}
