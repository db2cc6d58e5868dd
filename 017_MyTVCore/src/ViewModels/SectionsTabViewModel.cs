using System;
using MelviTra.Contracts.Core;
using MyTV.ServiceModel;
using MelviTra.RestService.Core;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using MyTV.Core.Enums;
using MyTV.Core.DispatchPriorities;
using AutoMapper;
using MyTV.Core.Localization;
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
using MyTV.Core.Contracts;
using MyTV.Core.Models;
using MelviTra.Player.Core;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MelviTra.ServiceModel.Core;
using MyTV.Core.Messages;
using MyTV.RealtimeService.ServiceModel;

namespace MyTV.Core.ViewModels
{
	public partial class SectionsTabViewModel : MvxNavigationViewModel<Playlist>
	{
		#region Properties

		public Playlist Playlist { get; private set; }

		#endregion

		#region Constructors

		public override void Prepare(Playlist parameter)
		{
			this.Playlist = parameter;

			// The handler is async and nothing awaits it, so the try/catch keeps a failed program
			// load from escaping the lambda.
			MessagingService.Instance.Subscribe<PlayingTvChannelDidChange>(
				async (message) => {
					try
					{
						await this.LoadPlayingProgram(message.Content.Channel);
					}
					catch (Exception exception)
					{
						// If Channel is null, nothing is logged and the exception goes no further.
						message.Content.Channel?.LogError(exception);
					}
				});
		}

		public override void ViewAppearing()
		{
			base.ViewAppearing();

			this.PlayNavigationSound();
		}

		#endregion
	}
}
