using AutoMapper;

using MyTV.ServiceModel;
using MyTV.DataModel.Dao;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class RecentProfile : Profile
	{
		public RecentProfile()
		{
			// Id and Create are left unset so the database keeps its own values.
			CreateMap<Recent, DbRecent>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.Create, opt => opt.Ignore())
				.ReverseMap();
		}
	}
}
