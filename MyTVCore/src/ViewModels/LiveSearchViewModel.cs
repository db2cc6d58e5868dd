using System;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MelviTra.ServiceModel.Core;
using MvvmCross.ViewModels;
using MoreLinq;
using MyTV.Core.Decorators;
using MvvmCross.Commands;
using MyTV.Core.Models;
using MvvmCross.Plugin.Messenger;
using MvvmCross;
using MyTV.Core.Enums;
using MvvmCross.Navigation;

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

		public LiveSearchViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand, IMvxMessenger messenger)
			: base(ChannelType.Live, InnerViewType.LiveSearch, channelQuery, channelCommand, messenger)
		{
		}

		/// <summary>
		/// A live result loads its programmes within the section that holds it, found from a
		/// section without an id.
		/// </summary>
		protected override LiveChannelDecorator CreateChannelDecorator(Channel channel)
		{
			var decorator = base.CreateChannelDecorator(channel);
			decorator.Section = new Section();
			return decorator;
		}
	}
}
