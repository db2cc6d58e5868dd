/*
 * A fullscreen player screen that stops playback whenever its view is destroyed. Everything else,
 * including the services it is given, is handed to MyTVFullscreenPlayerViewModel.
 */
using MelviTra.Contracts.Core.Player;
using MyTV.ServiceModel;
using MelviTra.RestService.Core;
using MyTV.Core.Enums;
using AutoMapper;
using MyTV.Core.Localization;
using Acr.UserDialogs;
using MyTV.RestService;
using Humanizer;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MelviTra.Zipper.Core;
using MelviTra.NotificationService.Core;
using Microsoft.AppCenter.Crashes;
using MyTV.DataModel;
using MyTV.DataModel.Contracts;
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
using Humanizer.Bytes;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Flurl.Util;
using MoreLinq.Extensions;
using MvvmCross.Plugin.Messenger;

namespace MyTV.Core.ViewModels
{
	public class StopOnCloseFullscreenPlayerViewModel : MyTVFullscreenPlayerViewModel
	{
		#region Constructors

		/// <summary>
		/// Takes exactly the services of the base player and passes all of them on unchanged.
		/// </summary>
		public StopOnCloseFullscreenPlayerViewModel(ILoggerFactory loggerFactory, IPlayerManager playerManager, IRemotePlayerDiscoverer remotePlayerDiscoverer,
			IPlayerHelper playerHelper, IMvxMessenger messenger, IProgrammeQuery programmeQuery)
			: base(loggerFactory, playerManager, remotePlayerDiscoverer, playerHelper, messenger, programmeQuery)
		{
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);

			// The base teardown runs first and then StopCommand runs with no parameter, so
			// playback stops even when the screen goes away without the user pressing stop.
			this.StopCommand.Execute(null);
		}

		#endregion
	}
}
