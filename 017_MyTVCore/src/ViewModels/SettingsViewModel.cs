using System;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.AppCenter.Crashes;
using AutoMapper;
using MelviTra.ServiceModel.Core;
using MyTV.Core.Messages;
using MelviTra.Player.Core;
using MelviTra.Contracts.Core;
using MyTV.Core.Enums;
using MelviTra.RestService.Core;
using MyTV.RestService;
using MyTV.Core.Factories;
using MyTV.Core.Commands;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using MelviTra.Contracts.Core.Repository.Contracts;
using MyTV.Core.Localization;
using MyTV.ServiceModel;
using Xamarin.Essentials;

namespace MyTV.Core.ViewModels
{
	public class SettingsViewModel : MvxNavigationViewModel, ICloseable
	{
		#region Constructors

		public override void Prepare()
		{
			base.Prepare();
		}

		#endregion
		#region Handlers

		/// <summary>
		/// Dispatch by view name. Comparison is ordinal and case-sensitive, so each string must
		/// exactly match a setting's View. An unknown or null name navigates nowhere, and a null
		/// setting throws.
		/// </summary>
		private async void DoItemSelectedCommand(SettingDecorator setting)
		{
			if (setting.View == "SettingAccountView")
			{
				await NavigationService.Navigate(
					typeof(SettingsAccountViewModel));
			}
			else if (setting.View == "SettingGeneralView")
			{
				await NavigationService.Navigate(
					typeof(SettingsGeneralViewModel));
			}
			else if (setting.View == "SettingStreamingView")
			{
				await NavigationService.Navigate(
					typeof(SettingsStreamingViewModel));
			}
			else if (setting.View == "SettingDownloadView")
			{
				await NavigationService.Navigate(
					typeof(SettingsDownloadViewModel));
			}
			else if (setting.View == "SettingRecentView")
			{
				await NavigationService.Navigate(
					typeof(SettingsRecentViewModel));
			}
			else if (setting.View == "SettingSocialView")
			{
				await NavigationService.Navigate(
					typeof(SettingsSocialViewModel));
			}
			else if (setting.View == "SettingAboutView")
			{
				await NavigationService.Navigate(
					typeof(SettingsAboutViewModel));
			}
		}

		#endregion
	}
}
