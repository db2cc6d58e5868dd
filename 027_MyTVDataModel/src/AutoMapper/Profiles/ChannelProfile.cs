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
		public ChannelProfile()
		{
			// Reading a stored channel leaves Section unset, since the stored record does not
			// supply it.
			CreateMap<DbChannel, Channel>()
				.ForMember(dest => dest.Section, opt => opt.Ignore())
				.ForMember(dest => dest.ChannelLogoUrl, opt => opt.MapFrom(src => src.Logo))
				.ForMember(dest => dest.PlaylistIndex, opt => opt.MapFrom(src => src.PlaylistIndex))
				.ForMember(dest => dest.Number, opt => opt.MapFrom(src => src.Number))
				.ReverseMap();

			// Writing a channel leaves Id, PlaylistId and Create unset for the database or caller
			// to fill. A missing Type stays null rather than becoming 0.
			CreateMap<Channel, DbChannel>()
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.PlaylistId, opt => opt.Ignore())
				.ForMember(dest => dest.Create, opt => opt.Ignore())
				.ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.Type.HasValue ? (int?)src.Type : null))
				.ForMember(dest => dest.Logo, opt => opt.MapFrom(src => src.ChannelLogoUrl))
				.ForMember(dest => dest.PlaylistIndex, opt => opt.MapFrom(src => src.PlaylistIndex))
				.ForMember(dest => dest.Number, opt => opt.MapFrom(src => src.Number))
				.ForMember(dest => dest.WifiOnly, opt => opt.MapFrom(src => src.ReceiveOnWiFiOnly));

			// Backend channels carry no ordering, lock, Wi-Fi flag or local keys, so these keep
			// their defaults.
			CreateMap<BackendChannel, Channel>()
				.ForMember(dest => dest.Section, opt => opt.Ignore())
				.ForMember(dest => dest.PlaylistIndex, opt => opt.Ignore())
				.ForMember(dest => dest.Number, opt => opt.Ignore())
				.ForMember(dest => dest.ChannelLogoUrl, opt => opt.MapFrom(src => src.Logo))
				.ForMember(dest => dest.Description, opt => opt.Ignore())
				.ForMember(dest => dest.ReceiveOnWiFiOnly, opt => opt.Ignore())
				.ForMember(dest => dest.IsLocked, opt => opt.Ignore())
				.ForMember(dest => dest.Create, opt => opt.Ignore())
				.ForMember(dest => dest.Id, opt => opt.Ignore())
				.ForMember(dest => dest.PlaylistId, opt => opt.Ignore());
		}
	}
}
