using System.Collections.Generic;

namespace MyTV.Core.Decorators
{
   /// <summary>
   /// Keeps channel decorators in three lists, one per channel kind. The properties only read the
   /// lists and have no setters.
   /// </summary>
   public class GroupedChannelsDecorator
   {
      readonly List<VodChannelDecorator> _vodChannelDecorators;
      readonly List<LiveChannelDecorator> _liveChannelDecorators;
      readonly List<TvSerieChannelDecorator> _tvSerieChannelDecorators;

      public List<VodChannelDecorator> VodChannelDecorators => _vodChannelDecorators;
      public List<LiveChannelDecorator> LiveChannelDecorators => _liveChannelDecorators;
      public List<TvSerieChannelDecorator> TvSerieChannelDecorators => _tvSerieChannelDecorators;

      public GroupedChannelsDecorator()
      {
      }
   }
}
