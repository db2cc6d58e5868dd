using MyTV.DataModel.Contracts;

namespace MyTV.Core.Decorators
{
	/// <summary>
	/// Section decorator for live channels that keeps a channel query.
	/// </summary>
	public class LiveSectionDecorator : BaseSectionDecorator
	{
        private readonly IChannelQuery channelQuery;
    }
}
