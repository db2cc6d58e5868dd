/*
 * Top-level settings menu. Prepare builds six rows, each with a command that dispatches on the
 * row's SettingType and opens the matching settings screen. CloseCommand closes the menu through
 * the navigation service.
 */
using System;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.AppCenter.Crashes;
using AutoMapper;
using MelviTra.ServiceModel.Core;
using MelviTra.Player.Core;
using MelviTra.Contracts.Core;
using MyTV.Core.Enums;
using MelviTra.RestService.Core;
using MyTV.RestService;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using MyTV.Core.Localization;
using MyTV.ServiceModel;
using Xamarin.Essentials;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
	public class SettingsViewModel : MvxNavigationViewModel, ICloseable
	{
		private readonly IMvxTextProvider textProvider;

		#region Constructors

		public SettingsViewModel(IMvxTextProvider textProvider)
		{
			this.textProvider = textProvider;
			// Closing needs no confirmation and saves nothing itself.
			this.CloseCommand = new MvxAsyncCommand(() => this.NavigationService.Close(this));
		}

		/// <summary>
		/// One row for each settings screen; selecting a row runs its command.
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();

			// The array order is the order the rows are shown in. Their texts are read once here
			// and are not refreshed afterwards.
			this.Settings = new MvxObservableCollection<SettingDecorator>(new[]
			{
				this.CreateSetting(SettingType.Streaming, "settings_streaming_title", "settings_streming_description"),
				this.CreateSetting(SettingType.Download, "settings_download_title", "settings_download_description"),
				this.CreateSetting(SettingType.Recent, "settings_recent_title", "settings_recent_description"),
				this.CreateSetting(SettingType.Social, "settings_social_title", "settings_social_description"),
				this.CreateSetting(SettingType.CustomEpg, "settings_customepg_title", "settings_customepg_description"),
				this.CreateSetting(SettingType.Help, "settings_contact_us_title", "settings_contact_us_summary")
			});
		}

		private SettingDecorator CreateSetting(SettingType settingType, string title, string description)
		{
			var setting = new SettingDecorator(settingType)
			{
				Title = this.textProvider.GetText(title),
				Description = this.textProvider.GetText(description)
			};
			// The lambda captures this row, so DoItemSelectedCommand receives the tapped row
			// without a command parameter.
			setting.Command = new MvxCommand(() => this.DoItemSelectedCommand(setting));
			return setting;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Read from the text provider on each get.
		/// </summary>
		public string SettingsName => this.textProvider.GetText("settings");

		public MvxObservableCollection<SettingDecorator> Settings { get; private set; }

		public IMvxCommand CloseCommand { get; }

		#endregion
		#region Handlers

		/// <summary>
		/// Dispatch by setting type. A type with no screen of its own navigates nowhere, and a
		/// null setting throws.
		/// </summary>
		private async void DoItemSelectedCommand(SettingDecorator setting)
		{
			// The checks match the types created in Prepare. Help opens the contact form, and each
			// of the other five types opens its own screen.
			if (setting.SettingType == SettingType.Help)
			{
				// Navigation is by type and passes no parameter, so the opened screen starts
				// without any data from this row.
				await NavigationService.Navigate(
					typeof(ServiceDeskViewModel));
			}
			else if (setting.SettingType == SettingType.Streaming)
			{
				await NavigationService.Navigate(
					typeof(SettingsStreamingViewModel));
			}
			else if (setting.SettingType == SettingType.Download)
			{
				await NavigationService.Navigate(
					typeof(SettingsDownloadViewModel));
			}
			else if (setting.SettingType == SettingType.Recent)
			{
				await NavigationService.Navigate(
					typeof(SettingsRecentViewModel));
			}
			else if (setting.SettingType == SettingType.Social)
			{
				await NavigationService.Navigate(
					typeof(SettingsSocialViewModel));
			}
			else if (setting.SettingType == SettingType.CustomEpg)
			{
				// CustomEpg is the last branch; a type not listed here falls through, and nothing
				// happens.
				await NavigationService.Navigate(
					typeof(CustomEpgViewModel));
			}
		}

		#endregion
	}
}
