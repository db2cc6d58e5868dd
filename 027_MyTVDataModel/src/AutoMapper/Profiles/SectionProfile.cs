namespace MyTV.DataModel.AutoMapper.Profiles
{
    using global::AutoMapper;
    using MyTV.Backend.ServiceModel;
    using MyTV.DataModel.Dao;

    /// <summary>
    /// Maps sections between the server form, the stored form and the app form. Stored rows keep
    /// only the first preview channel's id; AutoMapper's expression mapping gives that id its
    /// default when FirstPreviewChannel is null. The ignored members stay unset and must be filled
    /// by the caller.
    /// </summary>
    public class SectionProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SectionProfile" /> class.
        /// </summary>
        public SectionProfile()
        {
            // ServiceModel to Dao.
            CreateMap<ServiceModel.Section, DbSection>()
                .ForMember(opt => opt.FirstPreviewChannelId, opt => opt.MapFrom(src => src.FirstPreviewChannel.Id));

            // Dao to ServiceModel.
            CreateMap<DbSection, ServiceModel.Section>()
                .ForMember(opt => opt.Playlist, opt => opt.Ignore())
                .ForMember(
                    opt => opt.CustomSectionType,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.TempChannels, opt => opt.Ignore());

            // Backend.
            CreateMap<Section, ServiceModel.Section>()
                .ForMember(
                    opt => opt.LastDisplayUpdate,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.IsDisplayed,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.PlaylistId,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.Playlist,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.CustomSectionType,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.PlaylistPlatformType,
                    opt => opt.Ignore());
        }
    }
}
