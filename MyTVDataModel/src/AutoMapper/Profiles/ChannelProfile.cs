/*
 * Configures AutoMapper conversions for channels between the database record, the service model
 * and the backend service model. The record and service model map both ways, with logo, episode
 * and season renamed and Section never filled from the record. Backend channels map only into the
 * service model.
 */
using System;

using AutoMapper;

using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

using BackendChannel = MyTV.Backend.ServiceModel.Channel;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class ChannelProfile : Profile
	{
		/// <summary>
		/// When writing a record, a null IsNew becomes false and IsLive is true only for Live
		/// channels. From the backend, IsLive is checked before IsVod: both true gives Live, and
		/// both false gives TvSerie.
		/// </summary>
		public ChannelProfile()
		{
			// Reading a record leaves Section for the caller to attach, since the record only
			// carries the mapped scalar fields.
			CreateMap<DbChannel, Channel>()
				.ForMember(dest => dest.Section, opt => opt.Ignore())
				.ForMember(dest => dest.Logo, opt => opt.MapFrom(src => src.LogoUrl))
				.ForMember(dest => dest.Episode, opt => opt.MapFrom(src => src.EpisodeNumber))
				.ForMember(dest => dest.Season, opt => opt.MapFrom(src => src.SeasonNumber))
				.ReverseMap();

			// Writing a channel leaves Id unset for the database or caller to fill. A missing Type
			// stays null rather than becoming 0.
			CreateMap<Channel, DbChannel>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.ChannelType, opt => opt.MapFrom(src => src.ChannelType))
				.ForMember(dest => dest.LogoUrl, opt => opt.MapFrom(src => src.Logo))
				.ForMember(dest => dest.EpisodeNumber, opt => opt.MapFrom(src => src.Episode))
				.ForMember(dest => dest.SeasonNumber, opt => opt.MapFrom(src => src.Season))
				.ForMember(dest => dest.IsNew, opt => opt.MapFrom(src => src.IsNew ?? false))
				.ForMember(dest => dest.IsLive, opt => opt.MapFrom(src => src.ChannelType == ChannelType.Live));

			// Backend channels carry no favourite flag, episode or local keys, so these keep
			// their defaults.
			CreateMap<BackendChannel, Channel>()
				.ForMember(dest => dest.Section, opt => opt.Ignore())
				.ForMember(dest => dest.Episode, opt => opt.Ignore())
				.ForMember(dest => dest.Season, opt => opt.Ignore())
				.ForMember(dest => dest.ChannelType, opt => opt.MapFrom(src => src.IsLive ? ChannelType.Live : src.IsVod ? ChannelType.Vod : ChannelType.TvSerie))
				.ForMember(dest => dest.IsFavourite, opt => opt.Ignore())
				.ForMember(dest => dest.IsNew, opt => opt.Ignore())
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.SectionId, opt => opt.Ignore());
		}
	}
}
