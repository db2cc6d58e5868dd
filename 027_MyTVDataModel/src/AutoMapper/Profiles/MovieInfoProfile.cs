using System.Collections.Generic;
using System.Text;

using AutoMapper;

using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

using Newtonsoft.Json;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class MovieInfoProfile : Profile
	{
		public MovieInfoProfile()
		{
			// Each list column holds UTF-8 JSON text, e.g. ["Drama","Comedy"], which is decoded
			// back into a list of strings.
			CreateMap<DbMovieInfo, MovieInfo>()
				.ForMember(dest => dest.Genres, opt => opt.MapFrom(src => JsonConvert.DeserializeObject<List<string>>(Encoding.UTF8.GetString(src.Genres))))
				.ForMember(dest => dest.Categories, opt => opt.MapFrom(src => JsonConvert.DeserializeObject<List<string>>(Encoding.UTF8.GetString(src.Categories))))
				.ForMember(dest => dest.Countries, opt => opt.MapFrom(src => JsonConvert.DeserializeObject<List<string>>(Encoding.UTF8.GetString(src.Countries))))
				.ForMember(dest => dest.Actors, opt => opt.MapFrom(src => JsonConvert.DeserializeObject<List<string>>(Encoding.UTF8.GetString(src.Actors))))
				.ReverseMap();

			// A null list is written as [], so reading it back gives an empty list. MovieId is
			// left for the caller to set.
			CreateMap<MovieInfo, DbMovieInfo>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.Genres, opt => opt.MapFrom(src => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(src.Genres ?? new List<string>()))))
				.ForMember(dest => dest.Categories, opt => opt.MapFrom(src => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(src.Categories ?? new List<string>()))))
				.ForMember(dest => dest.Countries, opt => opt.MapFrom(src => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(src.Countries ?? new List<string>()))))
				.ForMember(dest => dest.Actors, opt => opt.MapFrom(src => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(src.Actors ?? new List<string>()))))
				.ForMember(dest => dest.MovieId, opt => opt.Ignore());
		}
	}
}
