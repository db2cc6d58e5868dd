/*
 * Stores the streaming quality chosen on this screen. The selected row's title is saved as the
 * data of the Streaming setting, and that setting is created first when none has been stored yet.
 */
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
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using MyTV.Core.Localization;
using MyTV.ServiceModel;
using Xamarin.Essentials;
using MvvmCross.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
	public class SettingsStreamingViewModel : MvxNavigationViewModel
	{
		private readonly ISettingQuery settingQuery;
		private readonly ISettingCommand settingCommand;
		private readonly IMvxTextProvider textProvider;

		public SettingsStreamingViewModel(ISettingQuery settingQuery, ISettingCommand settingCommand, IMvxTextProvider textProvider)
		{
			this.settingQuery = settingQuery;
			this.settingCommand = settingCommand;
			this.textProvider = textProvider;
		}

		public string SettingsName => this.textProvider.GetText("settings_streaming_title");

		#region Private methods

		/// <summary>
		/// The selected row's title is stored as the streaming quality.
		/// </summary>
		private async void DoItemSelectedCommand(SettingDecorator settingDecorator)
		{
			// A null result means no Streaming setting has been saved before, so a new one of that
			// type is made and then written by the save below.
			var setting = await this.settingQuery.GetBySettingTypeAsync(SettingType.Streaming)
				?? new Setting { SettingType = SettingType.Streaming };
			// The title replaces whatever data the setting held before.
			setting.SettingData = settingDecorator.Title;

			await this.settingCommand.SaveAsync(setting);
		}

		#endregion
	}
}
