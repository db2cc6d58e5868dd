using AutoMapper;

using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class ProgrammeProfile : Profile
	{
		public ProgrammeProfile()
		{
			// Id and Create are left unset so the database keeps its own values.
			CreateMap<Programme, DbProgramme>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.Create, opt => opt.Ignore())
				.ReverseMap();
		}
	}
}
