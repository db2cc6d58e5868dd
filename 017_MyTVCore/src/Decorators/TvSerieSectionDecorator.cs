using MyTV.DataModel.Contracts;

namespace MyTV.Core.Decorators
{
	/// <summary>
	/// Section decorator for TV series that keeps a channel query.
	/// </summary>
	public class TvSerieSectionDecorator : BaseSectionDecorator
	{
        private readonly IChannelQuery channelQuery;
    }
}
