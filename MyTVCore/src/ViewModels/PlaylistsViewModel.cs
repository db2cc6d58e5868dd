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
using System.Threading;
using System.Threading.Tasks;
using MyTV.Core.Decorators;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MelviTra.Zipper.Core;
using Acr.UserDialogs;
using MvvmCross.Navigation;
using MyTV.Core.Localization;
using MyTV.RestService.Contracts;

namespace MyTV.Core.ViewModels
{
    public partial class PlaylistsViewModel : MvxNavigationViewModel
    {
        private readonly IPlaylistQuery playlistQuery;
        private readonly IPlaylistCommand playlistCommand;
        private readonly INavigationManager navigationManager;
        private readonly IUserDialogs userDialogs;
        private readonly IAppConfig appConfig;

        /// <summary>
        /// One rebuild at a time, in the order of the changes, so the grid ends on the store as it is.
        /// </summary>
        private readonly SemaphoreSlim loading = new SemaphoreSlim(1, 1);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlaylistsViewModel(IPlaylistQuery playlistQuery, IPlaylistCommand playlistCommand, INavigationManager navigationManager,
            IUserDialogs userDialogs, IAppConfig appConfig)
        {
            this.playlistQuery = playlistQuery;
            this.playlistCommand = playlistCommand;
            this.navigationManager = navigationManager;
            this.userDialogs = userDialogs;
            this.appConfig = appConfig;
            this.OpenPlaylistCommand = new MvxAsyncCommand<PlaylistDecorator>(d => this.navigationManager.NavigateSectionsAsync(d.Playlist));
            this.DeletePlaylistCommand = new MvxAsyncCommand<PlaylistDecorator>(d => this.playlistCommand.DeleteAsync(d.Playlist.Id.Value, recursive: true));
            // The retriever is resolved when a reload is asked for.
            this.ReloadPlaylistCommand = new MvxAsyncCommand<PlaylistDecorator>(d => Mvx.IoCProvider.Resolve<IPlaylistRetriever>().ReloadAsync(d.Playlist, true));
            this.AddPlaylistCommand = new MvxAsyncCommand(this.DoAddPlaylistCommand);
            this.MoreRowCommand = new MvxAsyncCommand<PlaylistDecorator>(this.DoMoreRowCommand);
        }

        public List<PlaylistDecorator> Decorators { get; private set; }

        public IMvxAsyncCommand<PlaylistDecorator> OpenPlaylistCommand { get; }
        public IMvxAsyncCommand<PlaylistDecorator> DeletePlaylistCommand { get; }
        public IMvxAsyncCommand<PlaylistDecorator> ReloadPlaylistCommand { get; }

        /// <summary>
        /// The add tile's command: asks which kind of playlist to add and opens its screen.
        /// </summary>
        public IMvxAsyncCommand AddPlaylistCommand { get; }

        /// <summary>
        /// A playlist's more button: asks what to do with the playlist and does it.
        /// </summary>
        public IMvxAsyncCommand<PlaylistDecorator> MoreRowCommand { get; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Task Initialize()
        {
            this.playlistCommand.DataModelChanged += this.OnDataModelChanged;
            return this.PrepareAsync();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task PrepareAsync()
        {
            await loading.WaitAsync();
            try
            {
                // Replaced whole, so a bound view sees one change.
                Decorators = await CreatePlaylistDecorators();
                await RaisePropertyChanged(nameof(Decorators));
            }
            finally
            {
                loading.Release();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<List<PlaylistDecorator>> CreatePlaylistDecorators()
        {
            var decorators = new List<PlaylistDecorator>();
            foreach (var p in await this.playlistQuery.GetAllAsync())
            {
                decorators.Add(new PlaylistDecorator { Playlist = p, NumberOfChannels = await this.playlistQuery.NumberOfChannelsAsync(p.Id.Value) });
            }

            return decorators;
        }

        /// <summary>
        /// From a URL, a shared playlist's code, a free IPTV country (while the app offers it) or
        /// an Xtream Codes account.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task DoAddPlaylistCommand()
        {
            var kinds = new List<string> { LangResources.add_playlist_from_url, LangResources.add_playlist_from_code };
            if (this.appConfig.IsFreeIptvEnabled)
                kinds.Add(LangResources.add_playlist_from_freeiptv);
            kinds.Add(LangResources.add_playlist_from_xtream_codes);

            var kind = await this.userDialogs.ActionSheetAsync(LangResources.add_playlist, LangResources.cancel, null, null, kinds.ToArray());
            // The screen's result is not awaited: the grid shows the playlist once it is stored.
            if (kind == LangResources.add_playlist_from_url)
                this.NavigationService.Navigate<AddPlaylistUrlViewModel, Playlist>();
            else if (kind == LangResources.add_playlist_from_code)
                this.NavigationService.Navigate<AddPlaylistCodeViewModel, Playlist>();
            else if (kind == LangResources.add_playlist_from_freeiptv)
                this.NavigationService.Navigate<AddPlaylistFreeIptvViewModel, Playlist>();
            else if (kind == LangResources.add_playlist_from_xtream_codes)
                this.NavigationService.Navigate<AddPlaylistXtreamCodesViewModel, Playlist>();
        }

        /// <summary>
        /// Edit its URL (its result is not awaited, as for an added playlist), set how often it
        /// reloads, share it, reload or delete it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task DoMoreRowCommand(PlaylistDecorator decorator)
        {
            var action = await this.userDialogs.ActionSheetAsync(decorator.Playlist.Name, LangResources.cancel, LangResources.delete, null,
                LangResources.edit_playlist, LangResources.auto_reloading, LangResources.playlist_share, LangResources.reload);
            if (action == LangResources.edit_playlist)
                this.NavigationService.Navigate<EditPlaylistUrlViewModel, Playlist, Playlist>(decorator.Playlist);
            else if (action == LangResources.auto_reloading)
                await this.NavigationService.Navigate<PlaylistAutoReloadingSettingsViewModel, PlaylistDecorator>(decorator);
            else if (action == LangResources.playlist_share)
                await this.SharePlaylistAsync(decorator.Playlist);
            else if (action == LangResources.reload)
                await this.ReloadPlaylistCommand.ExecuteAsync(decorator);
            else if (action == LangResources.delete)
                await this.DeletePlaylistCommand.ExecuteAsync(decorator);
        }

        /// <summary>
        /// Once confirmed, the playlist's URL is shared under the password asked; the code it is
        /// shared under is shown, which adds it from its code together with the password.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SharePlaylistAsync(Playlist playlist)
        {
            if (!await this.userDialogs.ConfirmAsync(LangResources.playlist_share_msg, LangResources.playlist_share, LangResources.ok, LangResources.cancel))
                return;

            var password = await this.userDialogs.PromptAsync(LangResources.fallback, LangResources.playlist_share, LangResources.ok, LangResources.cancel, inputType: InputType.Password);
            if (!password.Ok)
                return;

            // As the retriever, the REST service is resolved when a share is asked for.
            var shared = await Mvx.IoCProvider.Resolve<IMyTVRestService>().SharePlaylistAsync(new Uri(playlist.M3UUrl), password.Text);
            await this.userDialogs.AlertAsync(shared.IsValid ? shared.Result : LangResources.error, LangResources.playlist_share, LangResources.ok);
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
