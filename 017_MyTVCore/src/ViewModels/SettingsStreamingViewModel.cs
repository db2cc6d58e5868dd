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
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using MelviTra.Contracts.Core.Repository.Contracts;
using MyTV.Core.Localization;
using MyTV.ServiceModel;
using Xamarin.Essentials;

namespace MyTV.Core.ViewModels
{
	public class SettingsStreamingViewModel : MvxNavigationViewModel
	{
		#region Private methods

		private void DoItemSelectedCommand(SettingDecorator settingDecorator)
		{
			// Value must equal the display name of a StreamingQuality. Write is given a second
			// Read(), so the new quality is only saved if Read returns the object changed here.
			ApplicationSettingsService.Instance.Read().StreamingQuality = Enumeration.FromDisplayName<StreamingQuality>(settingDecorator.Value);

			ApplicationSettingsService.Instance.Write(ApplicationSettingsService.Instance.Read());
		}

		#endregion
	}
}
