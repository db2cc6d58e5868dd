using MelviTra.Contracts.Core;
using MyTV.ServiceModel;
using MelviTra.RestService.Core;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using MyTV.Core.Enums;
using MyTV.Core.DispatchPriorities;
using AutoMapper;
using MyTV.Core.Localization;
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
using MyTV.Core.Messages;
using Humanizer.Bytes;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Flurl.Util;
using MoreLinq.Extensions;
using MvvmCross.Plugin.Messenger;
using MyTV.RestService.Interfaces;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// Fullscreen player whose playback is stopped whenever its view is destroyed.
	/// </summary>
	public class StopOnCloseFullscreenPlayerViewModel : MyTVFullscreenPlayerViewModel
	{
		#region Constructors

		public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);

			// Stop runs after the base teardown and whatever the value of viewFinishing, so any
			// destroy of the view stops playback.
			this.StopCommand.Execute(null);
		}

		#endregion
	}
}
