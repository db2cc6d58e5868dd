using System;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.Decorators
{
   /// <summary>
   /// Keeps channel decorators in three lists, one per channel kind. The list properties only read
   /// the lists and have no setters.
   /// </summary>
   public class GroupedChannelsDecorator
   {
      readonly List<VodChannelDecorator> _vodChannelDecorators;
      readonly List<LiveChannelDecorator> _liveChannelDecorators;
      readonly List<TvSerieChannelDecorator> _tvSerieChannelDecorators;
      readonly Tuple<ChannelType, Section> _properties;

      public List<VodChannelDecorator> VodChannelDecorators => _vodChannelDecorators;
      public List<LiveChannelDecorator> LiveChannelDecorators => _liveChannelDecorators;
      public List<TvSerieChannelDecorator> TvSerieChannelDecorators => _tvSerieChannelDecorators;

      /// <summary>
      /// The grouped live channels.
      /// </summary>
      public List<LiveChannelDecorator> Items => _liveChannelDecorators;

      /// <summary>
      /// The rows a list shows of the group.
      /// </summary>
      public MvxObservableCollection<LiveChannelDecorator> ItemsSource { get; set; }

      /// <summary>
      /// The kind of the grouped channels and the section they are listed in.
      /// </summary>
      public Tuple<ChannelType, Section> Properties => _properties;

      public bool IsSelected { get; set; }

      public GroupedChannelsDecorator(List<LiveChannelDecorator> liveChannelDecorators, Tuple<ChannelType, Section> properties)
      {
         _liveChannelDecorators = liveChannelDecorators;
         _properties = properties;
      }
   }
}
