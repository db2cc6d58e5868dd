/*
 * Maps playlists to and from their database record, and merges one playlist into another.
 */
using System.Linq;

using AutoMapper;

using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class PlaylistProfile : Profile
	{
		public PlaylistProfile()
		{
			CreateMap<DbPlaylist, Playlist>()
				.ForMember(dest => dest.Sections, opt => opt.Ignore())
				.ReverseMap();

			CreateMap<Playlist, DbPlaylist>()
				.ForMember(dest => dest.Id, opt => opt.Ignore());

			// Only non-null source members are copied, so mapping onto an existing playlist
			// replaces just the values the source supplies and keeps the rest.
			CreateMap<Playlist, Playlist>()
				.ForAllMembers(o => o.Condition((src, dest, srcMember) => srcMember != null));
		}
	}
}
