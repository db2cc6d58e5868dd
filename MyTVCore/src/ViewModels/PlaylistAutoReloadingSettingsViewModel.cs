/*
 * Lets the user choose how often a playlist reloads itself. Prepare takes the playlist decorator,
 * builds one item per UpdateFrequency value and marks the playlist's current frequency as
 * selected. Choosing through Done or UpdateFrequencyAndClose marks the frequency among the items,
 * sends it with the playlist id to the playlist command, copies it onto the in-memory playlist and
 * closes the screen. Close leaves the screen without saving anything.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.ServiceModel.Enums;
using MelviTra.Player.Core;
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Enums;
using MyTV.Backend.ServiceModel;
using MyTV.RestService;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MyTV.DataModel.Contracts;

namespace MyTV.Core.ViewModels
{
    public class PlaylistAutoReloadingSettingsViewModel : MvxNavigationViewModel<PlaylistDecorator>
    {
        private readonly IPlaylistCommand playlistCommand;

        public PlaylistAutoReloadingSettingsViewModel(IPlaylistCommand playlistCommand)
        {
            this.playlistCommand = playlistCommand;

            this.DoneCommand = new MvxAsyncCommand(() => this.UpdateFrequencyAndClose(this.SelectedUpdateFrequency.Value));
            this.CloseCommand = new MvxAsyncCommand(() => this.NavigationService.Close(this));
        }

        /// <summary>
        /// The view can set the choice, but only this class can read it.
        /// </summary>
        public UpdateFrequency? SelectedUpdateFrequency { set; private get; }
        public PlaylistDecorator PlaylistDecorator { get; private set; }

        /// <summary>
        /// The playlist's name, the screen's title.
        /// </summary>
        public string Name => this.PlaylistDecorator?.Playlist.Name;

        /// <summary>
        /// The frequencies to choose from, the playlist's own selected.
        /// </summary>
        public MvxObservableCollection<UpdateFrequencyItemViewModel> UpdateFrequencies { get; } = new MvxObservableCollection<UpdateFrequencyItemViewModel>();

        /// <summary>
        /// Whether a frequency is chosen, which the Done button needs.
        /// </summary>
        public bool HasSelectedUpdateFrequency => this.SelectedUpdateFrequency.HasValue;

        /// <summary>
        /// Stores the chosen frequency and closes.
        /// </summary>
        public IMvxCommand DoneCommand { get; }

        public IMvxCommand CloseCommand { get; }

        /// <summary>
        /// Chooses the frequency, stores it as the playlist's and closes.
        /// </summary>
        public async Task UpdateFrequencyAndClose(UpdateFrequency frequency)
        {
            this.DoFrequencySelectedChangedCommand(frequency);
            // The store is updated first. The in-memory playlist changes only after this call
            // completes, so a failing call leaves both the playlist and the screen as they were.
            await this.playlistCommand.UpdatePlaylistUpdateFrequencyAsync(this.PlaylistDecorator.Playlist.Id.Value, frequency);
            this.PlaylistDecorator.Playlist.UpdateFrequency = frequency;
            await this.NavigationService.Close(this);
        }

        private void DoFrequencySelectedChangedCommand(UpdateFrequency frequency)
        {
            this.SelectedUpdateFrequency = frequency;
            // All items are built from the enum values in Prepare, so at most one item ends up
            // selected. Exactly one is selected whenever the frequency is a declared value.
            foreach (var item in this.UpdateFrequencies)
            {
                item.IsSelected = item.UpdateFrequency == frequency;
            }

            // HasSelectedUpdateFrequency is computed from the setter's value, so its change notice
            // has to be raised here by hand.
            this.RaisePropertyChanged(nameof(this.HasSelectedUpdateFrequency));
        }

        public override void Prepare(PlaylistDecorator decorator)
        {
            this.PlaylistDecorator = decorator;
            // Enum.GetValues returns the values sorted by their numeric value, so the items appear
            // in that order.
            this.UpdateFrequencies.AddRange(Enum.GetValues<UpdateFrequency>().Select(f => new UpdateFrequencyItemViewModel(f)));
            // A playlist with no frequency yet starts with no item selected, and
            // HasSelectedUpdateFrequency stays false.
            if (decorator.Playlist.UpdateFrequency.HasValue)
            {
                this.DoFrequencySelectedChangedCommand(decorator.Playlist.UpdateFrequency.Value);
            }
        }
    }
}
