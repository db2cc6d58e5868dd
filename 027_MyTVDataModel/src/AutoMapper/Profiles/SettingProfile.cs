namespace MyTV.DataModel.AutoMapper.Profiles
{
    using global::AutoMapper;
    using MyTV.DataModel.Dao;

    /// <summary>
    /// Both directions run Value through SettingValueConverter, so any change to how a value is
    /// stored must be matched in both maps.
    /// </summary>
    public class SettingProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingProfile" /> class.
        /// </summary>
        public SettingProfile()
        {
            // ServiceModel to Dao.
            CreateMap<ServiceModel.Setting, DbSetting>()
                .ForMember(opt => opt.Value, opt => opt.ConvertUsing(new SettingValueConverter()));

            // Dao to ServiceModel.
            CreateMap<DbSetting, ServiceModel.Setting>()
                .ForMember(opt => opt.Value, opt => opt.ConvertUsing(new SettingValueConverter()));
        }
    }
}
