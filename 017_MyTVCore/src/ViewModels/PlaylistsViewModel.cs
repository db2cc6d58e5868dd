using MyTV.Backend.Enums;
using MyTV.DataModel;
using MyTV.ServiceModel;
using Humanizer;
using MoreLinq;
using MvvmCross.Commands;
using MvvmCross;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MyTV.Core.Decorators;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MelviTra.Zipper.Core;

namespace MyTV.Core.ViewModels
{
    public partial class PlaylistsViewModel : MvxNavigationViewModel
    {
        private readonly IPlaylistQuery playlistQuery;
        private readonly IPlaylistCommand playlistCommand;
        private readonly INavigationManager navigationManager;

        public PlaylistsViewModel(IPlaylistQuery playlistQuery, IPlaylistCommand playlistCommand, INavigationManager navigationManager)
        {
            this.playlistQuery = playlistQuery;
            this.playlistCommand = playlistCommand;
            this.navigationManager = navigationManager;
            this.OpenPlaylistCommand = new MvxAsyncCommand<PlaylistDecorator>(d => this.navigationManager.NavigateSectionsAsync(d.Playlist));
            this.DeletePlaylistCommand = new MvxAsyncCommand<PlaylistDecorator>(d => this.playlistCommand.DeleteAsync(d.Playlist.Id.Value, recursive: true));
            // The retriever is resolved when a reload is asked for.
            this.ReloadPlaylistCommand = new MvxAsyncCommand<PlaylistDecorator>(d => Mvx.IoCProvider.Resolve<IPlaylistRetriever>().ReloadAsync(d.Playlist, true));
        }

        public List<PlaylistDecorator> Decorators { get; private set; }

        public IMvxAsyncCommand<PlaylistDecorator> OpenPlaylistCommand { get; }
        public IMvxAsyncCommand<PlaylistDecorator> DeletePlaylistCommand { get; }
        public IMvxAsyncCommand<PlaylistDecorator> ReloadPlaylistCommand { get; }

        public override Task Initialize()
        {
            this.playlistCommand.DataModelChanged += this.OnDataModelChanged;
            return this.PrepareAsync();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task PrepareAsync()
        {
            var decorators = await CreatePlaylistDecorators();
            // Replaced whole, so a bound view sees one change.
            Decorators = decorators;
            await RaisePropertyChanged(nameof(Decorators));
        }

        private async Task<List<PlaylistDecorator>> CreatePlaylistDecorators()
        {
            var decorators = new List<PlaylistDecorator>();
            foreach (var p in await this.playlistQuery.GetAllAsync())
            {
                decorators.Add(new PlaylistDecorator { Playlist = p, NumberOfChannels = await this.playlistQuery.NumberOfChannelsAsync(p.Id.Value) });
            }

            return decorators;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDestroy(bool viewFinishing = true)
        {
            this.playlistCommand.DataModelChanged -= this.OnDataModelChanged;

            base.ViewDestroy(viewFinishing);
        }

        #region Event Handlers

        /// <summary>
        /// A stored, changed or deleted playlist rebuilds the grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OnDataModelChanged(object sender, EventArgs e)
        {
            await PrepareAsync();
        }

        #endregion
    }
}
