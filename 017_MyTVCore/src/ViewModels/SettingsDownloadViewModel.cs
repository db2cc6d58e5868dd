using MelviTra.Contracts.Core;
using MyTV.ServiceModel;
using MelviTra.RestService.Core;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using MyTV.Core.Enums;
using MyTV.Core.DispatchPriorities;
using AutoMapper;
using MyTV.Core.Localization;
using System;
using Acr.UserDialogs;
using MyTV.RestService;
using Humanizer;
using MelviTra.QueuedTaskProcessor.Core;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MelviTra.Zipper.Core;
using System.IO;
using MimeTypesMap;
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
using MyTV.Core.Commands;
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using MyTV.Core.Factories;
using MyTV.Core.Messages;

namespace MyTV.Core.ViewModels
{
	public class SettingsDownloadViewModel : MvxNavigationViewModel
	{
		#region Events

		public event EventHandler<string> ChooseDownloadDirectoryRequested;

		#endregion

		#region Public methods

		/// <summary>
		/// Stores the new download path with its placeholder keys replaced, then makes sure the
		/// folder exists.
		/// </summary>
		public void SaveDownloadPath(string newPath)
		{
			var settings = ApplicationSettingsService.Instance.Read();

			settings.DownloadStoragePath = newPath;
			settings.DownloadStoragePath = settings.DownloadStoragePath.ReplaceIfNotNull(ApplicationSettings.MDOWNLOADSPATH_KEY, settings.DownloadStoragePath);
			// Placeholders are resolved before writing so the saved path and the directory created
			// below name the same folder.
			settings.DownloadStoragePath = settings.DownloadStoragePath.ReplaceIfNotNull(ApplicationSettings.MROOTPATH_KEY, settings.RootStoragePath);

			ApplicationSettingsService.Instance.Write(settings);

			// CreateDirectory does nothing for an existing folder and throws on an invalid path;
			// since it runs after the write, a failure here still leaves the new path saved.
			Directory.CreateDirectory(settings.DownloadStoragePath);
		}

		public override void ViewAppearing()
		{
			base.ViewAppearing();

			this.PlayNavigationSound();
		}

		public override void ViewDisappearing()
		{
			base.ViewDisappearing();

			// The navigation sound plays both when the page appears and when it disappears.
			this.PlayNavigationSound();
		}

		#endregion

		#region Handlers

		private async void DoItemSelectedCommand(SettingDecorator settingDecorator)
		{
			await this.NavigationService.Navigate(
				typeof(SectionMySeductionViewModel),
				new Section(0, settingDecorator.Name));
		}

		private async void DoGotoDownloadPathCommandAsync()
		{
			// The media section is marked as selected before navigating, so it is already selected
			// when the download tab opens.
			MessagingService.Instance.Publish(new SectionDidSelectMessage(SectionType.Media));

			await this.NavigationService.Navigate(typeof(MediaTabViewModel), MediaType.Download);
		}

		private void HandlePropertyChanged(object sender, PropertyChangedEventArgs args)
		{
		}

		#endregion
	}
}
