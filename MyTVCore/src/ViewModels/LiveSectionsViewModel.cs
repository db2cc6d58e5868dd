using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MelviTra.Contracts.Core.DeviceInfo;
using MyTV.Core.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;
using MyTV.Core.Decorators;
using MyTV.Core.Extensions;

namespace MyTV.Core.ViewModels
{
	public class LiveSectionsViewModel : BaseSectionsViewModel
	{
		#region Constructors

		public LiveSectionsViewModel(ISectionQuery sectionQuery, IDeviceInfo deviceInfo)
			: base(ChannelType.Live, typeof(LiveSectionDecorator), typeof(LiveChannelsParentViewModel), LangResources.live, sectionQuery, deviceInfo)
		{
		}

		#endregion

		#region Methods

		protected override async Task DoOpenItemCommand(MvxNotifyPropertyChanged decorator)
		{
			// A section opens its channels; any other item of a live section must be a
			// LiveChannelDecorator, which is played.
			if (decorator is BaseSectionDecorator)
			{
				await base.DoOpenItemCommand(decorator);
				return;
			}

			var liveChannelDecorator = (LiveChannelDecorator) decorator;

			// MyTV has no login, so the player opens for every channel.
			await NavigationService.Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(liveChannelDecorator.ToPlayerInfoDecorator(Playlist.Id));
        }

		#endregion
	}
}
