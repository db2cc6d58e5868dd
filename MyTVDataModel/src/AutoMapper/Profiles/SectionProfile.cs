namespace MyTV.DataModel.AutoMapper.Profiles
{
    using global::AutoMapper;
    using MyTV.Backend.ServiceModel;
    using MyTV.DataModel.Dao;

    /// <summary>
    /// Maps sections between the server form, the stored form and the app form. Stored rows keep
    /// no channels; the queries load them. The ignored members stay unset and must be filled by
    /// the caller.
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
                .ForMember(opt => opt.Id, opt => opt.Ignore());

            // Dao to ServiceModel.
            CreateMap<DbSection, ServiceModel.Section>()
                .ForMember(opt => opt.Playlist, opt => opt.Ignore())
                .ForMember(
                    opt => opt.CustomSectionType,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.Channels, opt => opt.Ignore());

            // Backend.
            CreateMap<Section, ServiceModel.Section>()
                .ForMember(
                    opt => opt.LastModifiedDate,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.IsLocked,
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
                    opt => opt.EntityUrn,
                    opt => opt.Ignore())
                .ForMember(
                    opt => opt.Id,
                    opt => opt.Ignore());
        }
    }
}
