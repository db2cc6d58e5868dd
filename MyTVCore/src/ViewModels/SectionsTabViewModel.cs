/*
 * Holds the playlist it is given and, on its first appearance, opens that playlist's live, VOD and
 * series section tabs. While it is alive, it listens for zapping messages and starts loading the
 * programme of the channel zapped to. Prepare sets the playlist and the subscription before
 * ViewAppearing uses the playlist, and ViewDestroy ends the subscription.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;
using MelviTra.RestService.Core;
using MyTV.Core.Enums;
using AutoMapper;
using MyTV.Core.Localization;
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
using MyTV.Core.Contracts;
using MyTV.Core.Models;
using MelviTra.Player.Core;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MelviTra.ServiceModel.Core;

namespace MyTV.Core.ViewModels
{
	public partial class SectionsTabViewModel : MvxNavigationViewModel<Playlist>
	{
		#region Properties

		public Playlist Playlist { get; private set; }

		#endregion

		#region Constructors

		private readonly IMvxMessenger messenger;
		private readonly ILogger<SectionsTabViewModel> logger;
		private MvxSubscriptionToken zappingSubscription;
		/// <summary>
		/// This is set before the first navigation is awaited, so a later appearance navigates
		/// nothing, even one that comes while the tabs are still opening.
		/// </summary>
		private bool tabsShown;

		public SectionsTabViewModel(IMvxMessenger messenger, ILogger<SectionsTabViewModel> logger)
		{
			this.messenger = messenger;
			this.logger = logger;
		}

		public override void Prepare(Playlist parameter)
		{
			this.Playlist = parameter;

			// The token is kept in a field so the subscription stays in force until ViewDestroy
			// disposes it.
			zappingSubscription = messenger.Subscribe<ZappingMessage>(
				async (message) => {
					try
					{
						await this.LoadPlayingProgram(message.LiveChannelDecorator);
					}
					catch (Exception exception)
					{
						// A message with no channel also fails in LoadPlayingProgram and lands
						// here, but it is dropped without a log entry.
						if (message.LiveChannelDecorator != null)
							logger.LogError(exception, "Loading the programme of {Channel} failed", message.LiveChannelDecorator.Name);
					}
				});
		}

		/// <summary>
		/// The first appearance shows the three tabs (live, VOD, series) of the playlist.
		/// </summary>
		public override async void ViewAppearing()
		{
			base.ViewAppearing();

			if (tabsShown)
				return;

			tabsShown = true;
			await NavigationService.Navigate<LiveSectionsViewModel, Playlist>(Playlist);
			await NavigationService.Navigate<VodSectionsViewModel, Playlist>(Playlist);
			await NavigationService.Navigate<TvSerieSectionsViewModel, Playlist>(Playlist);
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			zappingSubscription?.Dispose();

			base.ViewDestroy(viewFinishing);
		}

		/// <summary>
		/// Loads the current and next programme of the channel zapped to.
		/// </summary>
		private Task LoadPlayingProgram(LiveChannelDecorator liveChannelDecorator)
		{
			// The load is started but not awaited, and the returned task is already complete, so
			// the subscriber moves on at once.
			liveChannelDecorator.LoadIfNeededAsync();
			return Task.CompletedTask;
		}

		#endregion
	}
}
