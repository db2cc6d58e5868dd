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
using MimeTypesMap;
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

namespace MyTV.Core.ViewModels
{
	public partial class SettingsRecentViewModel : MvxNavigationViewModel
	{
		#region Constructors

		public override void Prepare()
		{
			base.Prepare();

			// Both reading and writing the data model refresh the history flags, so the toggles
			// follow any load or save.
			DataModelService.Instance.DataRead += this.OnDataModelChanged;
			DataModelService.Instance.DataWrite += this.OnDataModelChanged;
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);

			// The service is a single shared instance; leaving these handlers attached would keep
			// this view model reachable after its view is gone.
			DataModelService.Instance.DataRead -= this.OnDataModelChanged;
			DataModelService.Instance.DataWrite -= this.OnDataModelChanged;
		}

		#endregion

		#region Handlers

		private async void DoItemSelectedCommand(SettingDecorator settingDecorator)
		{
			await this.NavigationService.Navigate(
				typeof(SectionMySeductionViewModel),
				new Section(0, settingDecorator.Name));
		}

		/// <summary>
		/// Both flags are raised on every read or write, whichever one actually changed.
		/// </summary>
		private void OnDataModelChanged(object sender, EventArgs e)
		{
			this.OnPropertyChanged(nameof(this.IsPlaylistHistoryEnabled));
			this.OnPropertyChanged(nameof(this.IsSearchHistoryEnabled));
		}

		#endregion
	}
}
