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
using System.Diagnostics.CodeAnalysis;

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

		#region Constructors

		public override void Prepare()
		{
			base.Prepare();
		}

		#endregion

		#region Handlers

		private void DoItemSelectedCommand(SettingDecorator settingDecorator)
		{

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
