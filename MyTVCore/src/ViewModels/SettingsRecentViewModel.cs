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
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
	public partial class SettingsRecentViewModel : MvxNavigationViewModel
	{
		private readonly ISettingQuery settingQuery;
		private readonly ISettingCommand settingCommand;
		private readonly IAppConfig appConfig;
		private readonly IMvxTextProvider textProvider;
		private readonly SettingSwitchDecorator liveHistory;
		private readonly SettingSwitchDecorator vodHistory;

		#region Constructors

		/// <summary>
		/// One switch for the live channels' history and one for the movies': a history that is on
		/// keeps the app's maximum number of recents, one that is off keeps none.
		/// </summary>
		public SettingsRecentViewModel(ISettingQuery settingQuery, ISettingCommand settingCommand, IAppConfig appConfig, IMvxTextProvider textProvider)
		{
			this.settingQuery = settingQuery;
			this.settingCommand = settingCommand;
			this.appConfig = appConfig;
			this.textProvider = textProvider;
			this.liveHistory = this.CreateSwitch(SettingType.RecentLiveMaxNumber, "settings_recent_live_title", "settings_recent_description");
			this.vodHistory = this.CreateSwitch(SettingType.RecentVodMaxNumber, "settings_recent_vod_title", "settings_recent_vod_description");
			this.Settings = new MvxObservableCollection<SettingSwitchDecorator>(new[] { this.liveHistory, this.vodHistory });
		}

		private SettingSwitchDecorator CreateSwitch(SettingType settingType, string title, string description)
		{
			var setting = new SettingSwitchDecorator(settingType)
			{
				Title = this.textProvider.GetText(title),
				Description = this.textProvider.GetText(description)
			};
			setting.Command = new MvxAsyncCommand(() => this.DoItemSelectedCommand(setting));
			return setting;
		}

		public override void Prepare()
		{
			base.Prepare();

			// Every write of the settings refreshes the history flags, so the toggles follow any
			// save.
			this.settingCommand.DataModelChanged += this.OnDataModelChanged;
		}

		public override Task Initialize() => this.LoadAsync();

		public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);

			// The command is a single shared instance; leaving this handler attached would keep
			// this view model reachable after its view is gone.
			this.settingCommand.DataModelChanged -= this.OnDataModelChanged;
		}

		#endregion

		#region Properties

		public string SettingsName => this.textProvider.GetText("settings_recent_title");

		public MvxObservableCollection<SettingSwitchDecorator> Settings { get; }

		public bool IsLiveHistoryEnabled => this.liveHistory.IsEnable;

		public bool IsVodHistoryEnabled => this.vodHistory.IsEnable;

		#endregion

		#region Handlers

		/// <summary>
		/// Turns the selected history on or off and stores both.
		/// </summary>
		private async Task DoItemSelectedCommand(SettingSwitchDecorator settingDecorator)
		{
			settingDecorator.IsEnable = !settingDecorator.IsEnable;
			var setting = await this.settingQuery.GetBySettingTypeAsync(SettingType.Recent)
				?? new Setting { SettingType = SettingType.Recent };
			setting.SettingData = new RecentSettingData
			{
				LiveNumberOfRecents = this.liveHistory.IsEnable ? this.appConfig.MaxNumberOfRecents : 0,
				VodNumberOfRecents = this.vodHistory.IsEnable ? this.appConfig.MaxNumberOfRecents : 0
			};
			await this.settingCommand.SaveAsync(setting);
		}

		/// <summary>
		/// With nothing stored yet, both histories are on.
		/// </summary>
		private async Task LoadAsync()
		{
			var setting = await this.settingQuery.GetBySettingTypeAsync(SettingType.Recent);
			var recents = setting?.SettingData as RecentSettingData;
			this.liveHistory.IsEnable = recents == null || recents.LiveNumberOfRecents > 0;
			this.vodHistory.IsEnable = recents == null || recents.VodNumberOfRecents > 0;
		}

		/// <summary>
		/// Both flags are raised on every write, whichever one actually changed.
		/// </summary>
		private async void OnDataModelChanged(object sender, EventArgs e)
		{
			await this.LoadAsync();
			await this.RaisePropertyChanged(nameof(this.IsLiveHistoryEnabled));
			await this.RaisePropertyChanged(nameof(this.IsVodHistoryEnabled));
		}

		#endregion
	}
}
