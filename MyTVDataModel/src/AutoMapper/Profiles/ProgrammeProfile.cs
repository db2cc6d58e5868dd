using AutoMapper;

using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class ProgrammeProfile : Profile
	{
		public ProgrammeProfile()
		{
			// Id is left unset so the database keeps its own value.
			CreateMap<Programme, DbProgramme>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ReverseMap();
		}
	}
}
