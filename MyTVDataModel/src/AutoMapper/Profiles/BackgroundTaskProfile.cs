/*
 * Maps background tasks between the service object and its database row in both directions. The Id
 * is copied as is, and LastModifiedDate is converted to UTC on the way in. A null date stays null
 * either way, and all other members follow AutoMapper's default name matching.
 */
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
            CreateMap<BackgroundTask, DbBackgroundTask>()
                .ForMember(dao => dao.Id, opt => opt.MapFrom((dto) => dto.Id))
                .ForMember(dao => dao.LastModifiedDate, opt => opt.MapFrom((dto) => (dto.LastModifiedDate != null) ? new DateTime?(dto.LastModifiedDate.Value.ToUniversalTime()) : null));

            // The reverse map converts stored UTC times to local time.
            CreateMap<DbBackgroundTask, BackgroundTask>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom((dao) => dao.Id))
                .ForMember(dto => dto.LastModifiedDate, opt => opt.MapFrom((dao) => dao.LastModifiedDate != null ? new DateTime?(dao.LastModifiedDate.Value.ToLocalTime()) : null));
        }
    }
}
