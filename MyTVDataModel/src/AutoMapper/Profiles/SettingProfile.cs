namespace MyTV.DataModel.AutoMapper.Profiles
{
    using global::AutoMapper;
    using MyTV.DataModel.AutoMapper.ValueResolvers;
    using MyTV.DataModel.Dao;

    /// <summary>
    /// SettingData is stored as JSON and read back by its SettingType, so any change to how a
    /// value is stored must be matched in both resolvers.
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
                .ForMember(opt => opt.SettingData, opt => opt.MapFrom<SettingDataJsonValueResolver, object>(src => src.SettingData));

            // Dao to ServiceModel.
            CreateMap<DbSetting, ServiceModel.Setting>()
                .ForMember(opt => opt.SettingData, opt => opt.MapFrom<SettingDataObjectValueResolver, string>(src => src.SettingData));
        }
    }
}
