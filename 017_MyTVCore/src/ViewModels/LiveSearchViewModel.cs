using System;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Extensions;
using MvvmCross.ViewModels;
using MoreLinq;
using MyTV.Core.Decorators;
using MvvmCross.Commands;
using MyTV.Core.Extensions;
using MyTV.Core.Interfaces;
using MyTV.ServiceModel.Resources;
using MelviTra.NotificationService.Core.Interfaces;
using MyTV.Core.Models;
using MvvmCross.Plugin.Messenger;
using MvvmCross;
using MyTV.Core.Messages;
using MyTV.Core.Enums;
using MyTV.Backend.ServiceModel.Messages;
using MelviTra.Player.Core.Interfaces;
using MyTV.Backend.ServiceModel.Responses;
using MvvmCross.Navigation;
using MyTV.Core.Services;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Search view model over live channels; each result is wrapped in a LiveChannelDecorator.
    /// </summary>
    public class LiveSearchViewModel : BaseSearchViewModel<LiveChannelDecorator>
	{
		/// <summary>
		/// Handlers receive the decorator of the channel the user asked to be reminded about.
		/// </summary>
		public event EventHandler<LiveChannelDecorator> ReminderRequested;
	}
}
