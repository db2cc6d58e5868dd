/*
 * Turns a setting's data object into JSON text for its database row, the counterpart of
 * SettingDataObjectValueResolver; a null object becomes the text "null".
 */
using AutoMapper;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using Newtonsoft.Json;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    public class SettingDataJsonValueResolver : IMemberValueResolver<Setting, DbSetting, object, string>
    {
        public string Resolve(Setting source, DbSetting destination, object sourceMember, string destMember, ResolutionContext context)
        {
            return JsonConvert.SerializeObject(sourceMember);
        }
    }
}
