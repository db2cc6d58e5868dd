using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Live channel favourites. All loading and display behaviour is inherited from
    /// BaseFavoritesViewModel.
    /// </summary>
    public class LiveFavoritesViewModel : BaseFavoritesViewModel<LiveChannelDecorator>
    {
        public LiveFavoritesViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand)
            : base(ChannelType.Live, channelQuery, channelCommand)
        {
        }

        /// <summary>
        /// A favourite loads its programmes within the section that holds it, found from the
        /// favourites section.
        /// </summary>
        protected override LiveChannelDecorator CreateChannelDecorator(Channel channel)
        {
            var decorator = base.CreateChannelDecorator(channel);
            decorator.Section = new Section { CustomSectionType = CustomSectionType.Favourites };
            return decorator;
        }
    }
}
