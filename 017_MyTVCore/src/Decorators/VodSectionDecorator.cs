using MyTV.DataModel.Contracts;

namespace MyTV.Core.Decorators
{
	/// <summary>
	/// Section decorator for video on demand that keeps a channel query.
	/// </summary>
	public class VodSectionDecorator : BaseSectionDecorator
	{
        private readonly IChannelQuery channelQuery;
    }
}
