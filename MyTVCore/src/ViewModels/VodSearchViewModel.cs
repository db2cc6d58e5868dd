/*
 * Search screen for VOD films: it fixes the Vod channel type and the VodSearch inner view type,
 * and passes the query, command and messenger services to BaseSearchViewModel.
 */
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    public class VodSearchViewModel : BaseSearchViewModel<VodChannelDecorator>
    {
        public VodSearchViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand, IMvxMessenger messenger)
            : base(ChannelType.Vod, InnerViewType.VodSearch, channelQuery, channelCommand, messenger)
        {
        }
    }
}
