/*
 * Builds the list of legal pages in Prepare, one row each for the privacy policy and the terms.
 * Each row's command maps its setting type to an address in Constants and passes that address to
 * the subscribers of OpenExternalUrlRequested.
 */
using MelviTra.Contracts.Core;
using MyTV.ServiceModel;
using MelviTra.RestService.Core;
using Xamarin.Essentials;
using MyTV.Core.Enums;
using AutoMapper;
using MyTV.Core.Localization;
using System;
using Acr.UserDialogs;
using MyTV.RestService;
using Humanizer;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MelviTra.Zipper.Core;
using MelviTra.NotificationService.Core;
using Microsoft.AppCenter.Crashes;
using MyTV.DataModel;
using MyTV.Backend.Parser;
using MyTV.Backend.Enums;
using MyTV.ServiceModel;
using MyTV.Backend.ServiceModel;
using MelviTra.Player.Core;
using MelviTra.ServiceModel.Core;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using System.Diagnostics.CodeAnalysis;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
	public class SettingsSocialViewModel : MvxNavigationViewModel
	{
		#region Events

		/// <summary>
		/// Opening a URL is left to the view through this event; the view model never opens
		/// anything itself.
		/// </summary>
		public event EventHandler<string> OpenExternalUrlRequested;

		#endregion

		private readonly IMvxTextProvider textProvider;

		#region Constructors

		public SettingsSocialViewModel(IMvxTextProvider textProvider)
		{
			this.textProvider = textProvider;
		}

		/// <summary>
		/// The pages the app has an address for: its privacy policy and its terms.
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();

			// Settings is null until Prepare runs, so anything bound to it before then sees no
			// rows.
			this.Settings = new MvxObservableCollection<SettingDecorator>(new[]
			{
				this.CreateSetting(SettingType.PrivacyPolicy, "privacy_policy", "settings_privacy_policy_description"),
				this.CreateSetting(SettingType.Terms, "terms", "settings_terms_description")
			});
		}

		private SettingDecorator CreateSetting(SettingType settingType, string title, string description)
		{
			var setting = new SettingDecorator(settingType)
			{
				Title = this.textProvider.GetText(title),
				Description = this.textProvider.GetText(description)
			};
			// The lambda captures this row, so the command knows which row was tapped without
			// taking a parameter.
			setting.Command = new MvxCommand(() => this.DoItemSelectedCommand(setting));
			return setting;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The title is fetched from the text provider on each read.
		/// </summary>
		public string SettingsName => this.textProvider.GetText("settings_social_title");

		public MvxObservableCollection<SettingDecorator> Settings { get; private set; }

		#endregion

		#region Handlers

		private void DoItemSelectedCommand(SettingDecorator settingDecorator)
		{
			// Only Terms maps to Constants.Terms; any other type, PrivacyPolicy included, gets
			// Constants.PrivacyPolicy.
			this.DoOpenExternalUrlCommand(settingDecorator.SettingType == SettingType.Terms ? Constants.Terms : Constants.PrivacyPolicy);
		}

		#endregion

		#region Command handlers

		private void DoOpenExternalUrlCommand(string url)
		{
			// With no subscriber the URL is dropped without notice.
			this.OpenExternalUrlRequested?.Invoke(this, url);
		}

		#endregion
	}
}
