using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.Core.Contracts;
using MyTV.Core.Models;
using TalviVan.ServiceModel.Common;
using Humanizer;
using TalviVan.Extensions;
using MyTV.Core.Properties;

namespace MyTV.Core.ViewModels
{
	public class CustomEpgViewModel : MvxNavigationViewModel, ICloseable
	{
		public string Sender { set; get; }

		public string Url { set; get; }

		public CustomEpgRefreshRate? RefreshRate { set; get; }

		public CustomEpgFileType? FileType { set; get; }

		public bool IsCompressed { set; get; }

		private void DoRefreshRatePickerViewSelectedChangedCommand(CustomEpgRefreshRate obj)
		{
			// Runs on a pool thread, so RefreshRate is set off the UI thread after the picker
			// closes.
			Task.Run(async () =>
			{
				// The same values go both as the typed parameter and as JSON under the key
				// "IList", which nameof gives for either picker.
				var navParams = new MvxBundle(
					new Dictionary<string, string>
					{
						{ nameof(IList<CustomEpgRefreshRate>), NewtonsoftJsonSerializer.Instance.SerializeObject(EnumExtensions.GetValues<CustomEpgRefreshRate>()) }
					});

				var refreshRate = await NavigationService.Navigate<CustomEpgRefreshRateViewModel, IList<CustomEpgRefreshRate>, Selection<CustomEpgRefreshRate>>(
					parameter: EnumExtensions.GetValues<CustomEpgRefreshRate>(),
					presentationValues: null,
					navigationParameters: navParams);
				// Null means the picker closed without a choice, and the current value stays.
				if (refreshRate == null)
					return;

				this.Log().Debug(nameof(CustomEpgRefreshRateViewModel) + " returned " + refreshRate.DisplayValue);

				// TurnOff is ignored while Url is blank, leaving RefreshRate unchanged.
				if (refreshRate.Value == CustomEpgRefreshRate.TurnOff &&
					string.IsNullOrWhiteSpace(Url))
				{
					return;
				}

				this.RefreshRate = refreshRate.Value;
			});
		}

		private void DoFileTypePickerViewSelectedChangedCommand(CustomEpgFileType obj)
		{
			// Also runs on a pool thread, so FileType is set off the UI thread.
			Task.Run(async () =>
			{
				var navParams = new MvxBundle(
					new Dictionary<string, string>
					{
						{ nameof(IList<CustomEpgFileType>), NewtonsoftJsonSerializer.Instance.SerializeObject(EnumExtensions.GetValues<CustomEpgFileType>()) }
					});

				var fileType = await NavigationService.Navigate<CustomEpgFileTypeViewModel, IList<CustomEpgFileType>, Selection<CustomEpgFileType>>(
					parameter: EnumExtensions.GetValues<CustomEpgFileType>(),
					presentationValues: null,
					navigationParameters: navParams);
				if (fileType == null)
					return;

				this.Log().Debug(nameof(CustomEpgFileTypeViewModel) + " returned " + fileType.DisplayValue);

				// XmlTv is ignored while Url is blank, leaving FileType unchanged.
				if (fileType.Value == CustomEpgFileType.XmlTv &&
					string.IsNullOrWhiteSpace(Url))
				{
					return;
				}

				this.FileType = fileType.Value;
			});
		}
	}
}
