/*
 * Holds the form for requesting a custom programme guide: the address, file type, refresh rate and
 * compression flag the user fills in, plus labels read from the text provider by key. The Done
 * command sends these four values to the REST service, then either shows the backend's first
 * complaint in a dialog or closes the screen. The two picker handlers open the file-type and
 * refresh-rate picker screens on a background task and copy the returned choice into FileType or
 * RefreshRate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.Core.Contracts;
using MyTV.Core.Models;
using Humanizer;
using Acr.UserDialogs;
using Microsoft.Extensions.Logging;
using MvvmCross.Localization;
using MyTV.RestService.Contracts;
using Newtonsoft.Json;

namespace MyTV.Core.ViewModels
{
	public class CustomEpgViewModel : MvxNavigationViewModel, ICloseable
	{
		private readonly IMyTVRestService restService;
		private readonly IMvxTextProvider textProvider;
		private readonly IUserDialogs userDialogs;
		private readonly ILogger<CustomEpgViewModel> logger;

		public CustomEpgViewModel(IMyTVRestService restService, IMvxTextProvider textProvider, IUserDialogs userDialogs, ILogger<CustomEpgViewModel> logger)
		{
			this.restService = restService;
			this.textProvider = textProvider;
			this.userDialogs = userDialogs;
			this.logger = logger;
			// Closes the screen without calling the service.
			this.CloseCommand = new MvxAsyncCommand(() => this.NavigationService.Close(this));
			this.DoneCommand = new MvxAsyncCommand(this.DoDoneCommandAsync);
		}

		public IMvxCommand CloseCommand { get; }

		public IMvxCommand DoneCommand { get; }

		public string SettingsName => this.textProvider.GetText("settings_customepg_title");

		public string SettingsSenderLabel => this.textProvider.GetText("your_email");

		public string SettingsSenderHintText => this.textProvider.GetText("your_email_hint");

		public string SettingsUrlLabel => this.textProvider.GetText("settings_customepg_url_title");

		public string SettingsUrlHintText => this.textProvider.GetText("settings_customepg_url_hint");

		public string SettingsIsCompressedLabel => this.textProvider.GetText("settings_customepg_iscompressed_title");

		public string SettingsRefreshRateLabel => this.textProvider.GetText("settings_customepg_refreshrate_title");

		public string SettingsFileTypeLabel => this.textProvider.GetText("settings_customepg_filetype_title");

		/// <summary>
		/// The values the screen's pickers offer.
		/// </summary>
		public IList<CustomEpgRefreshRate> SettingsRefreshRateCollection => Enum.GetValues<CustomEpgRefreshRate>();

		public IList<CustomEpgFileType> SettingsFileTypeCollection => Enum.GetValues<CustomEpgFileType>();

		public string Sender { set; get; }

		public string Url { set; get; }

		/// <summary>
		/// Null until a picker returns a choice, and sent to the service as null if the user never
		/// picked one.
		/// </summary>
		public CustomEpgRefreshRate? RefreshRate { set; get; }

		public CustomEpgFileType? FileType { set; get; }

		public bool IsCompressed { set; get; }

		private void DoRefreshRatePickerViewSelectedChangedCommand(CustomEpgRefreshRate obj)
		{
			Task.Run(async () =>
			{
				// The bundle's key is the text IList, since nameof keeps only the type name; its
				// value is the JSON of every refresh rate, the same list passed as parameter.
				var navParams = new MvxBundle(
					new Dictionary<string, string>
					{
						{ nameof(IList<CustomEpgRefreshRate>), JsonConvert.SerializeObject(Enum.GetValues<CustomEpgRefreshRate>()) }
					});

				var refreshRate = await NavigationService.Navigate<CustomEpgRefreshRateViewModel, IList<CustomEpgRefreshRate>, Selection<CustomEpgRefreshRate>>(
					parameter: Enum.GetValues<CustomEpgRefreshRate>(),
					presentationValues: null,
					navigationParameters: navParams);
				// A null result leaves RefreshRate as it was.
				if (refreshRate == null)
					return;

				logger.LogDebug(nameof(CustomEpgRefreshRateViewModel) + " returned " + refreshRate.Result);

				// Turning the refresh off is ignored while no address is entered, so RefreshRate
				// keeps its previous value.
				if (refreshRate.Result == CustomEpgRefreshRate.TurnOff &&
					string.IsNullOrWhiteSpace(Url))
				{
					return;
				}

				this.RefreshRate = refreshRate.Result;
			});
		}

		private void DoFileTypePickerViewSelectedChangedCommand(CustomEpgFileType obj)
		{
			Task.Run(async () =>
			{
				var navParams = new MvxBundle(
					new Dictionary<string, string>
					{
						{ nameof(IList<CustomEpgFileType>), JsonConvert.SerializeObject(Enum.GetValues<CustomEpgFileType>()) }
					});

				var fileType = await NavigationService.Navigate<CustomEpgFileTypeViewModel, IList<CustomEpgFileType>, Selection<CustomEpgFileType>>(
					parameter: Enum.GetValues<CustomEpgFileType>(),
					presentationValues: null,
					navigationParameters: navParams);
				if (fileType == null)
					return;

				logger.LogDebug(nameof(CustomEpgFileTypeViewModel) + " returned " + fileType.Result);

				// In the same way, choosing Xmltv without an address leaves FileType unchanged.
				if (fileType.Result == CustomEpgFileType.Xmltv &&
					string.IsNullOrWhiteSpace(Url))
				{
					return;
				}

				this.FileType = fileType.Result;
			});
		}

		/// <summary>
		/// Sends the request to the backend, which checks each field: the first field it refuses
		/// is named to the user; an accepted request closes the screen.
		/// </summary>
		private async Task DoDoneCommandAsync()
		{
			var result = await restService.RequestCustomEpgAsync(Url, FileType, RefreshRate, IsCompressed);

			if (result.Error != null || result.Result == null)
			{
				// The first key of the error dictionary names the refused field; no error or no
				// keys gives null and the generic message.
				var field = result.Error?.Errors?.Keys.FirstOrDefault();
				var text = field == null
					? textProvider.GetText("error_customepg_generic")
					: textProvider.GetText("error_customepg_invalid_" + field.ToLowerInvariant());
				// %s is filled with the entered address only when the refused field is Url; any
				// other field blanks it out.
				await userDialogs.AlertAsync(text.Replace("%s", field == nameof(Url) ? Url : string.Empty));
				return;
			}

			// Reached only when the service returned a result and no error.
			await NavigationService.Close(this);
		}
	}
}
