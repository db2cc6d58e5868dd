using System;
using AutoMapper;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    /// <summary>
    /// Maps a Channel string member to a nullable ChannelType on DbChannel.
    /// </summary>
    public class DbChannelTypeValueResolver : IMemberValueResolver<Channel, DbChannel, string, ChannelType?>
    {
        /// <summary>
        /// The member holds a ChannelType name, in any case; anything else gives no type.
        /// </summary>
        public ChannelType? Resolve(Channel source, DbChannel destination, string sourceMember, ChannelType? destMember, ResolutionContext context)
        {
            return Enum.TryParse<ChannelType>(sourceMember, true, out var channelType) ? channelType : (ChannelType?)null;
        }
    }
}
