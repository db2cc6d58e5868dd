/*
 * Backs the download settings screen: it saves the download folder chosen in the view and opens
 * the downloads tab. Selecting the setting raises an event that carries the setting's description.
 * The view lets the user pick a folder and sends the result back through SaveDownloadPath. That
 * method reads or creates the stored download setting, rewrites its path, saves it and creates the
 * folder.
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
using System.IO;
using System.ComponentModel;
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
using MelviTra.Contracts.Core.FileSystem;
using MvvmCross.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
	public class SettingsDownloadViewModel : MvxNavigationViewModel
	{
		private readonly ISettingQuery settingQuery;
		private readonly ISettingCommand settingCommand;
		private readonly IFileSystem fileSystem;
		private readonly IMvxTextProvider textProvider;

		public SettingsDownloadViewModel(ISettingQuery settingQuery, ISettingCommand settingCommand, IFileSystem fileSystem, IMvxTextProvider textProvider)
		{
			this.settingQuery = settingQuery;
			this.settingCommand = settingCommand;
			this.fileSystem = fileSystem;
			this.textProvider = textProvider;
		}

		/// <summary>
		/// The title is read from the text provider by its key on each get.
		/// </summary>
		public string SettingsName => this.textProvider.GetText("settings_download_title");

		#region Events

		public event EventHandler<string> ChooseDownloadDirectoryRequested;

		#endregion

		#region Public methods

		/// <summary>
		/// Stores the new download path, a relative one under the app's folder, then makes sure
		/// the folder exists.
		/// </summary>
		public async Task SaveDownloadPath(string newPath)
		{
			// With no stored download setting a new one is built, so the first save creates it;
			// stored data of any type other than DownloadSettingData makes the cast below throw.
			var setting = await this.settingQuery.GetBySettingTypeAsync(SettingType.Download)
				?? new Setting { SettingType = SettingType.Download, SettingData = new DownloadSettingData() };
			var settings = (DownloadSettingData)setting.SettingData;

			// The path is resolved before writing so the saved path and the directory created
			// below name the same folder.
			settings.DownloadPath = this.fileSystem.CombinePath(newPath);

			await this.settingCommand.SaveAsync(setting);

			// The folder is created only after the save, so a failed save leaves no folder, and a
			// folder that already exists is left as it is.
			Directory.CreateDirectory(settings.DownloadPath);
		}

		#endregion

		#region Handlers

		/// <summary>
		/// The view picks the folder and hands it to SaveDownloadPath.
		/// </summary>
		private void DoItemSelectedCommand(SettingDecorator settingDecorator)
		{
			// With no handler attached, selecting the setting does nothing.
			this.ChooseDownloadDirectoryRequested?.Invoke(this, settingDecorator.Description);
		}

		private async void DoGotoDownloadPathCommandAsync()
		{
			// This is async void, so a failing navigation cannot be awaited or caught by whoever
			// runs the command.
			await this.NavigationService.Navigate(typeof(DownloadsTabViewModel));
		}

		private void HandlePropertyChanged(object sender, PropertyChangedEventArgs args)
		{
		}

		#endregion
	}
}
