/*
 * Lets AutoMapper copy locked items to and from their database record, leaving the record's Id
 * unset when writing.
 */
using AutoMapper;

using MyTV.ServiceModel;
using MyTV.DataModel.Dao;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class LockedItemProfile : Profile
	{
		public LockedItemProfile()
		{
			CreateMap<LockedItem, DbLockedItem>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ReverseMap();
		}
	}
}
