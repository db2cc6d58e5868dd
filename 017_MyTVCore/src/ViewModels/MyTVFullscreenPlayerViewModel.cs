using MelviTra.ServiceModel.Core.Extensions;
using MelviTra.RestService.Core.Exceptions;
using MelviTra.ServiceModel.Core;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Resources;
using MyTV.Core.Interfaces;
using MelviTra.Player.Core;
using MyTV.ServiceModel.Messages;
using MelviTra.ServiceDesk.Core.Interfaces;
using MyTV.Core.Decorators;
using MelviTra.Player.Core.ViewModels;
using MelviTra.Player.Core.Player;
using MelviTra.Player.Core.Messages;
using MyTV.Core.Models;
using MyTV.Core.Extensions;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MelviTra.Zipper.Core.Interfaces;
using MyTV.Core.Exceptions;
using MyTV.Core.Enums;
using MyTV.Backend.ServiceModel.Messages;
using MyTV.Backend.ServiceModel.Requests;
using MyTV.Core.Parsers;
using MyTV.Backend.ServiceModel.Responses;
using MyTV.Backend.ServiceModel;
using MyTV.RestService;
using MvvmCross.Commands;

namespace MyTV.Core.ViewModels
{
    public class MyTVFullscreenPlayerViewModel : FullscreenPlayerViewModel, IMvxViewModel<PlayerInfoDecorator>
    {
        public PlayerInfoDecorator PlayerInfoDecorator { get; private set; }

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

        private void OnZappingMessage(ZappingMessage message)
        {
        }
    }
}
