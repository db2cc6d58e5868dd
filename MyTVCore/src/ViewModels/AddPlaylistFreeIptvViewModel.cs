using Acr.UserDialogs;
using MyTV.Core.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Add playlist free iptv view model class.
    /// </summary>
    public partial class AddPlaylistFreeIptvViewModel : MvxNavigationViewModel, IMvxViewModelResult<Playlist>, ICloseable
    {
        private readonly IPlaylistRetriever playlistRetriever;
        private readonly IMyTVRestService restService;
        private readonly IUserDialogs userDialogs;
        private readonly IMvxTextProvider textProvider;

        private string name;
        private string url;
        private IList<FreeIptvEntry> allCountriesAndSubdiv = new List<FreeIptvEntry>();
        private FreeIptvEntry selectedCountryAndSubdiv;
        private IDictionary<string, string> countryNames = new Dictionary<string, string>();

        public AddPlaylistFreeIptvViewModel(IPlaylistRetriever playlistRetriever, IMyTVRestService restService, IUserDialogs userDialogs, IMvxTextProvider textProvider)
        {
            this.playlistRetriever = playlistRetriever;
            this.restService = restService;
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

        public string Name { get => this.name; set => this.SetProperty(ref this.name, value); }

        /// <summary>
        /// The address of the chosen list.
        /// </summary>
        public string Url { get => this.url; set => this.SetProperty(ref this.url, value); }

        public string UsernameTextFieldPlaceholder => this.textProvider.GetText("error_playlist_name_empty");

        /// <summary>
        /// The free lists the backend offers, one a country.
        /// </summary>
        public IList<FreeIptvEntry> AllCountriesAndSubdiv { get => this.allCountriesAndSubdiv; set => this.SetProperty(ref this.allCountriesAndSubdiv, value); }

        /// <summary>
        /// The list chosen in the picker; choosing one takes its address.
        /// </summary>
        public FreeIptvEntry SelectedCountryAndSubdiv
        {
            get => this.selectedCountryAndSubdiv;
            set
            {
                this.SetProperty(ref this.selectedCountryAndSubdiv, value);
                this.DoPickerViewSelectedChangedCommand(value);
                this.RaisePropertyChanged(nameof(this.CountryName));
            }
        }

        /// <summary>
        /// The name of the chosen list's country, as the backend's countries give it.
        /// </summary>
        public string CountryName => this.SelectedCountryAndSubdiv == null ? null
            : this.countryNames.TryGetValue(this.SelectedCountryAndSubdiv.Country, out var countryName) ? countryName : this.SelectedCountryAndSubdiv.Country;

        public IMvxCommand AddCommand { get; }

        /// <summary>
        /// The command the Done button is bound to: the add command.
        /// </summary>
        public IMvxCommand AddPlaylistFreeIptv => this.AddCommand;

        public IMvxCommand CloseCommand { get; }

        /// <summary>
        /// Loads the free lists and the countries' names from the backend.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            var countries = await this.restService.GetCountriesAsync();
            this.countryNames = (countries.Result ?? Array.Empty<Country>()).ToDictionary(c => c.Code, c => c.DisplayName);
            var entries = await this.restService.GetFreeIptvEntriesAsync();
            this.AllCountriesAndSubdiv = entries.Result ?? Array.Empty<FreeIptvEntry>();
        }

        /// <summary>
        /// Picker view selected changed command perform.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void DoPickerViewSelectedChangedCommand(FreeIptvEntry obj)
        {
            // A null selection leaves Url as it was. Any other entry replaces Url with its
            // address, including anything the user typed there.
            if (obj != null) Url = obj.Url;
        }

        /// <summary>
        /// A name and a chosen list are required; the list is imported as a playlist by URL.
        /// </summary>
        private async Task DoAddCommand()
        {
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                this.userDialogs.Toast(this.textProvider.GetText("error_playlist_name_empty"));
                return;
            }

            if (string.IsNullOrEmpty(this.Url))
            {
                this.userDialogs.Toast(this.textProvider.GetText("error_playlist_url"));
                return;
            }

            var playlist = new Playlist { Name = this.Name.Trim(), M3UUrl = this.Url };
            await this.playlistRetriever.ImportAsync(playlist, true);

            if (playlist.Sections != null)
            {
                await this.NavigationService.Close(this, playlist);
            }
        }
    }
}
