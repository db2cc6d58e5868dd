using MelviTra.ServiceModel.Extensions;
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
    }
}
