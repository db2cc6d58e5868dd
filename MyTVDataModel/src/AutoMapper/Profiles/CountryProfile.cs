using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

using AutoMapper;

namespace MyTV.DataModel.AutoMapper.Profiles
{
    public class CountryProfile : Profile
	{
		public CountryProfile()
		{
		    // Id is left unset so the database keeps its own value.
		    CreateMap<Country, DbCountry>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ReverseMap();
		}
	}
}
