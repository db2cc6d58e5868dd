using MelviTra.RestService;
using System;
using Acr.UserDialogs;
using MvvmCross.Localization;
using MyTV.Core.Contracts;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Add playlist URL view model class.
    /// </summary>
    public class AddPlaylistUrlViewModel : MvxNavigationViewModel, IMvxViewModelResult<Playlist>, ICloseable
    {
        protected readonly IPlaylistRetriever playlistRetriever;
        protected readonly IUserDialogs userDialogs;
        protected readonly IMvxTextProvider textProvider;

        private string name;
        private string url;

        public AddPlaylistUrlViewModel(IPlaylistRetriever playlistRetriever, IUserDialogs userDialogs, IMvxTextProvider textProvider)
        {
            this.playlistRetriever = playlistRetriever;
            this.userDialogs = userDialogs;
            this.textProvider = textProvider;

            this.AddCommand = new MvxAsyncCommand(this.DoAddCommand);
            this.CloseCommand = new MvxAsyncCommand(() => this.NavigationService.Close(this));
        }

        /// <summary>
        /// Gets or sets the close completion source.
        /// </summary>
        /// <value>The close completion source.</value>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// Gets or sets the name the playlist is stored under.
        /// </summary>
        public string Name { get => this.name; set => this.SetProperty(ref this.name, value); }

        /// <summary>
        /// Gets or sets the address of the remote playlist.
        /// </summary>
        public string Url { get => this.url; set => this.SetProperty(ref this.url, value); }

        public string NameTextFieldPlaceholder => this.textProvider.GetText("error_playlist_name_empty");

        public string UrlTextFieldPlaceholder => this.textProvider.GetText("add_playlist_from_url");

        /// <summary>
        /// Validates the fields, imports the playlist and closes with it once it is parsed.
        /// </summary>
        public IMvxCommand AddCommand { get; }

        /// <summary>
        /// The command the Done button is bound to: the add command.
        /// </summary>
        public IMvxCommand AddPlaylistUrl => this.AddCommand;

        public IMvxCommand CloseCommand { get; }

        /// <summary>
        /// A name and a web address are required; a refused field is told by toast and the screen
        /// stays open.
        /// </summary>
        protected bool Validate()
        {
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                this.userDialogs.Toast(this.textProvider.GetText("error_playlist_name_empty"));
                return false;
            }

            if (!Uri.TryCreate(this.Url?.Trim(), UriKind.Absolute, out var uri))
            {
                this.userDialogs.Toast(this.textProvider.GetText("error_playlist_url"));
                return false;
            }

            if (uri.IsFile)
            {
                this.userDialogs.Toast(this.textProvider.GetText("error_playlist_url_is_file"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The playlist is stored in the background once parsed; a playlist that could not be
        /// downloaded or parsed has no sections, the retriever has told why, and the screen stays.
        /// </summary>
        private async Task DoAddCommand()
        {
            if (!this.Validate())
            {
                return;
            }

            var playlist = new Playlist { Name = this.Name.Trim(), M3UUrl = this.Url.Trim() };
            await this.playlistRetriever.ImportAsync(playlist, true);

            if (playlist.Sections != null)
            {
                await this.NavigationService.Close(this, playlist);
            }
        }
    }
}
