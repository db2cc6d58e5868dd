using System;
using Acr.UserDialogs;
using Flurl;
using MyTV.Core.Contracts;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Add playlist Xtream Codes view model clas.
    /// </summary>
    public partial class AddPlaylistXtreamCodesViewModel : MvxNavigationViewModel, IMvxViewModelResult<Playlist>, ICloseable
    {
        private readonly IPlaylistRetriever playlistRetriever;
        private readonly IUserDialogs userDialogs;
        private readonly IMvxTextProvider textProvider;

        private string name;
        private string baseUrlTextString;
        private string usernameTextString;
        private string passwordTextString;

        public AddPlaylistXtreamCodesViewModel(IPlaylistRetriever playlistRetriever, IUserDialogs userDialogs, IMvxTextProvider textProvider)
        {
            this.playlistRetriever = playlistRetriever;
            this.userDialogs = userDialogs;
            this.textProvider = textProvider;

            this.AddPlaylistXtreamCodes = new MvxAsyncCommand(this.DoAddPlaylistXtreamCodes);
            this.CloseCommand = new MvxAsyncCommand(() => this.NavigationService.Close(this));
        }

        /// <summary>
        /// Gets or sets the close completion source.
        /// </summary>
        /// <value>The close completion source.</value>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// Sets the base URL.
        /// </summary>
        /// <value>The base URL.</value>
        public string BaseUrl { private get; set; }

        /// <summary>
        /// Sets the username.
        /// </summary>
        /// <value>The username.</value>
        public string Username { private get; set; }

        /// <summary>
        /// Sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { private get; set; }

        public string Name { get => this.name; set => this.SetProperty(ref this.name, value); }

        /// <summary>
        /// The server's address, as typed in its text field.
        /// </summary>
        public string BaseUrlTextString { get => this.baseUrlTextString; set => this.SetProperty(ref this.baseUrlTextString, value); }

        public string UsernameTextString { get => this.usernameTextString; set => this.SetProperty(ref this.usernameTextString, value); }

        public string PasswordTextString { get => this.passwordTextString; set => this.SetProperty(ref this.passwordTextString, value); }

        public string NameTextFieldPlaceholder => this.textProvider.GetText("error_playlist_name_empty");

        public string UrlTextFieldPlaceholder => this.textProvider.GetText("add_playlist_from_xtream_codes");

        public string UsernameTextFieldPlaceholder => this.textProvider.GetText("playlist_username_hint");

        public string PasswordTextFieldPlaceholder => this.textProvider.GetText("playlist_password_hint");

        /// <summary>
        /// Builds the account's M3U Plus address on the server and imports it as a playlist by URL.
        /// </summary>
        public IMvxCommand AddPlaylistXtreamCodes { get; }

        public IMvxCommand CloseCommand { get; }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            // The text fields are filled only when a base URL was passed in. Username and password
            // are copied in the same step, even if they are empty.
            if (!string.IsNullOrEmpty(BaseUrl))
            {
                BaseUrlTextString = BaseUrl;
                // Each value is set to null right after it is copied. This stops a later Prepare
                // without new values from overwriting what the user has since edited.
                BaseUrl = null;
                UsernameTextString = Username;
                Username = null;
                PasswordTextString = Password;
                Password = null;
            }
        }

        /// <summary>
        /// A name, the server's web address, a username and a password are required; the list is
        /// the server's get.php with the account and the M3U Plus type.
        /// </summary>
        private async Task DoAddPlaylistXtreamCodes()
        {
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                this.userDialogs.Toast(this.textProvider.GetText("error_playlist_name_empty"));
                return;
            }

            if (!Url.IsValid(this.BaseUrlTextString?.Trim()) || string.IsNullOrEmpty(this.UsernameTextString) || string.IsNullOrEmpty(this.PasswordTextString))
            {
                this.userDialogs.Toast(this.textProvider.GetText("error_playlist_url"));
                return;
            }

            var url = this.BaseUrlTextString.Trim()
                .AppendPathSegment("get.php")
                .SetQueryParams(new { username = this.UsernameTextString, password = this.PasswordTextString, type = "m3u_plus", output = "ts" });
            var playlist = new Playlist { Name = this.Name.Trim(), M3UUrl = url.ToString() };
            await this.playlistRetriever.ImportAsync(playlist, true);

            if (playlist.Sections != null)
            {
                await this.NavigationService.Close(this, playlist);
            }
        }
    }
}
