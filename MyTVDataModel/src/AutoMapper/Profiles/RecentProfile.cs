using AutoMapper;

using MyTV.ServiceModel;
using MyTV.DataModel.Dao;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class RecentProfile : Profile
	{
		public RecentProfile()
		{
			// Id is left unset so the database keeps its own value.
			CreateMap<Recent, DbRecent>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ReverseMap();
		}
	}
}
