/*
 * Maps movie details between the service model and its database record, where each of four string
 * lists (genres and image, video and backdrop URLs) is stored as a byte-array blob. Reading passes
 * each blob through one resolver and writing passes each list through the opposite one, so the two
 * must stay in step for a list to survive a round trip.
 */
using System.Collections.Generic;
using System.Text;

using MyTV.DataModel.AutoMapper.ValueResolvers;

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
			// This direction has no ReverseMap because writing needs the opposite resolver for
			// every blob and must also skip Id and Identifier, so it is configured separately
			// below.
			CreateMap<DbMovieInfo, MovieInfo>()
				.ForMember(dest => dest.Genres, opt => opt.MapFrom<BlobToStringsValueResolver<MovieInfo, DbMovieInfo>, byte[]>(src => src.GenresBlob))
				.ForMember(dest => dest.ImageUrls, opt => opt.MapFrom<BlobToStringsValueResolver<MovieInfo, DbMovieInfo>, byte[]>(src => src.ImagesBlob))
				.ForMember(dest => dest.VideoUrls, opt => opt.MapFrom<BlobToStringsValueResolver<MovieInfo, DbMovieInfo>, byte[]>(src => src.VideosBlob))
				.ForMember(dest => dest.BackdropUrls, opt => opt.MapFrom<BlobToStringsValueResolver<MovieInfo, DbMovieInfo>, byte[]>(src => src.BackdropsBlob));

			// A null list is written as [], so reading it back gives an empty list. Identifier is
			// left for the caller to set.
			CreateMap<MovieInfo, DbMovieInfo>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.GenresBlob, opt => opt.MapFrom<StringToBlobValueResolver<MovieInfo, DbMovieInfo>, List<string>>(src => src.Genres))
				.ForMember(dest => dest.ImagesBlob, opt => opt.MapFrom<StringToBlobValueResolver<MovieInfo, DbMovieInfo>, List<string>>(src => src.ImageUrls))
				.ForMember(dest => dest.VideosBlob, opt => opt.MapFrom<StringToBlobValueResolver<MovieInfo, DbMovieInfo>, List<string>>(src => src.VideoUrls))
				.ForMember(dest => dest.BackdropsBlob, opt => opt.MapFrom<StringToBlobValueResolver<MovieInfo, DbMovieInfo>, List<string>>(src => src.BackdropUrls))
				.ForMember(dest => dest.Identifier, opt => opt.Ignore());
		}
	}
}
