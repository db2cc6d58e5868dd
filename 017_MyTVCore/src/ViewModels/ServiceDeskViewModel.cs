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
using MelviTra.ServiceDesk.Core;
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
using MyTV.Core.Messages;
using System.Diagnostics.CodeAnalysis;
using MelviTra.ServiceDesk.Core.Enums;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// Holds the ticket fields typed in by the user and can be closed through ICloseable.
	/// </summary>
	public class ServiceDeskViewModel : MvxNavigationViewModel, ICloseable
	{
		#region Properties

		/// <summary>
		/// Free-text fields bound to the view; none is checked here for null or empty.
		/// </summary>
		public string Summary { set; get; }
		public string Description { set; get; }
		public string Sender { set; get; }

		#endregion
	}
}
