using MvvmCross.Commands;
using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// VOD browsing screen: the films of a section, with search and favourites.
    /// </summary>
    public class VodChannelsViewModel : BaseChannelsViewModel<VodChannelDecorator>
    {
        public VodChannelsViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand)
            : base(ChannelType.Vod, channelQuery, channelCommand)
        {
            MoreCommand = new MvxAsyncCommand<VodChannelDecorator>(decorator => NavigationService.Navigate<VodChannelDetailViewModel, VodChannelDecorator>(decorator));
        }

        /// <summary>
        /// Opens the detail of a film.
        /// </summary>
        public IMvxAsyncCommand<VodChannelDecorator> MoreCommand { get; }

        /// <summary>
        /// A film loads its info and poster within the section shown.
        /// </summary>
        protected override VodChannelDecorator CreateChannelDecorator(Channel channel)
        {
            var decorator = base.CreateChannelDecorator(channel);
            decorator.Section = Section;
            return decorator;
        }
    }
}
