using MvvmCross.Commands;
using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// VOD favourites. All loading and display behaviour is inherited from BaseFavoritesViewModel;
    /// a favourite opens its detail.
    /// </summary>
    public class VodFavoritesViewModel : BaseFavoritesViewModel<VodChannelDecorator>
    {
        public VodFavoritesViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand)
            : base(ChannelType.Vod, channelQuery, channelCommand)
        {
            NextWindowCommand = new MvxCommand<VodChannelDecorator>(decorator => NavigationService.Navigate<VodChannelDetailViewModel, VodChannelDecorator>(decorator));
        }
    }
}
