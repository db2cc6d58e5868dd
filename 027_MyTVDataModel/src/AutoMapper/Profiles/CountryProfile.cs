using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

using AutoMapper;

namespace MyTV.DataModel.AutoMapper.Profiles
{
    public class CountryProfile : Profile
	{
		public CountryProfile()
		{
		    // Id and Create are left unset so the database keeps its own values.
		    CreateMap<Country, DbCountry>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.Create, opt => opt.Ignore())
				.ReverseMap();
		}
	}
}
