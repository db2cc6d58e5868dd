using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Recently watched live channels. All behaviour is inherited from BaseRecentsViewModel.
    /// </summary>
    public class LiveRecentsViewModel : BaseRecentsViewModel<LiveChannelDecorator>
    {
        public LiveRecentsViewModel(IRecentQuery recentQuery, IRecentCommand recentCommand, IChannelQuery channelQuery)
            : base(ChannelType.Live, recentQuery, recentCommand, channelQuery)
        {
        }

        /// <summary>
        /// A recent loads its programmes within the section that holds it, found from a section
        /// without an id.
        /// </summary>
        protected override LiveChannelDecorator CreateChannelDecorator(Channel channel)
        {
            var decorator = base.CreateChannelDecorator(channel);
            decorator.Section = new Section();
            return decorator;
        }
    }
}
