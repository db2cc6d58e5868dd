using System;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core.Extensions;
using MvvmCross.Commands;
using MyTV.Backend.ServiceModel.Requests;
using MyTV.Core.Decorators;
using MyTV.Core.Exceptions;
using MyTV.Core.Extensions;
using MyTV.ServiceModel.Messages;

namespace MyTV.Core.ViewModels
{
	public class LiveSectionsViewModel : BaseSectionsViewModel
	{
		#region Methods

		protected override async Task DoOpenItemCommand(ViewModelDecorator decorator)
		{
			// Items in live sections must all be LiveChannelDecorator; any other decorator type
			// throws InvalidCastException here.
			var liveChannelDecorator = (LiveChannelDecorator) decorator;

            try
            {
				await NavigationService.Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(liveChannelDecorator.ToPlayerInfoDecorator(PlaylistUid));
			}
            catch (MyTVLoginRequiredException)
            {
                await StackNavigationService.SubmitModalPopNavigationRequest(PlatformInvoker.GetPlatformClass<ILoginNavigationBuilder>()
                                                                                             .CreateLoginRequest());
            }
        }

		#endregion
	}
}
