/*
 * Lets AutoMapper copy download items to and from their database record, leaving the record's Id
 * unset when writing.
 */
using MyTV.ServiceModel;
using MyTV.DataModel.Dao;

using AutoMapper;

namespace MyTV.DataModel.AutoMapper.Profiles
{
	public class DownloadItemProfile : Profile
	{
		public DownloadItemProfile()
		{
			CreateMap<DownloadItem, DbDownloadItem>()
				.ForMember(dest => dest.Id, opt => opt.Ignore()).ReverseMap();
		}
	}
}
