using AutoMapper;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System;

namespace MyTV.DataModel.AutoMapper.Profiles
{
    public class BackgroundTaskProfile : Profile
    {
        public BackgroundTaskProfile()
        {
            // Times are stored in UTC. ToUniversalTime treats Unspecified as local time, so
            // callers should pass Local or Utc values.
            CreateMap<BackgroundTask, DbBackgroundTask>()
                .ForMember(dao => dao.DataIdentifier, opt => opt.MapFrom((dto) => dto.Id))
                .ForMember(dao => dao.Created, opt => opt.MapFrom(dto => (dto.Created.ToUniversalTime())))
                .ForMember(dao => dao.LastScheduled, opt => opt.MapFrom((dto) => ((DateTime?)dto.LastScheduled != null) ? new DateTime?(dto.LastScheduled.Value.ToUniversalTime()) : null));

            // The reverse map turns DataIdentifier back into Id and converts stored UTC times to
            // local time.
            CreateMap<DbBackgroundTask, BackgroundTask>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom((dao) => dao.DataIdentifier))
                .ForMember(dto => dto.Created, opt => opt.MapFrom((dao) => dao.Created.Value.ToLocalTime()))
                .ForMember(dto => dto.LastScheduled, opt => opt.MapFrom((dao) => dao.LastScheduled != null ? new DateTime?(dao.LastScheduled.Value.ToLocalTime()) : null));
        }
    }
}
