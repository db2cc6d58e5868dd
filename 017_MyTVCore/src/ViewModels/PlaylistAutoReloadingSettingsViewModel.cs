using MelviTra.ServiceModel.Core.Extensions;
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
using MvvmCross.Localization;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Settings screen for how often one playlist reloads itself; the playlist arrives through
    /// Prepare.
    /// </summary>
    public class PlaylistAutoReloadingSettingsViewModel : MvxNavigationViewModel<PlaylistDecorator>
    {
        /// <summary>
        /// The value can be set from outside but only read inside this class. Null means no
        /// frequency has been chosen.
        /// </summary>
        public UpdateFrequency? SelectedUpdateFrequency { set; private get; }
        /// <summary>
        /// Only this class can replace the playlist.
        /// </summary>
        public PlaylistDecorator PlaylistDecorator { get; private set; }

        private void DoFrequencySelectedChangedCommand(UpdateFrequency frequency)
        {
        }

        public override void Prepare(PlaylistDecorator decorator)
        {
        }
    }
}
