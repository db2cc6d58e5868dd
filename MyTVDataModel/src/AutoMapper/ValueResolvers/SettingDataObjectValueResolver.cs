using AutoMapper;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Newtonsoft.Json;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    /// <summary>
    /// Maps a DbSetting string member to a Setting object member.
    /// </summary>
    public class SettingDataObjectValueResolver : IMemberValueResolver<DbSetting, Setting, string, object>
    {
        /// <summary>
        /// The setting's type names the class its data is read back as; the data of the other
        /// types is read back as plain JSON values.
        /// </summary>
        public object Resolve(DbSetting source, Setting destination, string sourceMember, object destMember, ResolutionContext context)
        {
            switch (source.SettingType)
            {
                case SettingType.Download:
                    return JsonConvert.DeserializeObject<DownloadSettingData>(sourceMember);
                case SettingType.Recent:
                    return JsonConvert.DeserializeObject<RecentSettingData>(sourceMember);
                default:
                    return JsonConvert.DeserializeObject(sourceMember);
            }
        }
    }
}
