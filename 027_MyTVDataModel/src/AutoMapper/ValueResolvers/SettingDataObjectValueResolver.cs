using AutoMapper;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using Newtonsoft.Json;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    /// <summary>
    /// Maps a DbSetting string member to a Setting object member.
    /// </summary>
    public class SettingDataObjectValueResolver : IMemberValueResolver<DbSetting, Setting, string, object>
    {
    }
}
