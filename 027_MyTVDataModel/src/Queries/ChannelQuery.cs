using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.DataModel.Queries
{
	/// <summary>
	/// Every lookup compares PlaylistId against Guid.ToString(), so stored ids must use that same
	/// lowercase hyphenated form or nothing matches.
	/// </summary>
	public class ChannelQuery : BaseQuery<Channel, DbChannel>, IChannelQuery
	{
		private readonly IMapper mapper;
		private readonly IDatabaseManager databaseManager;

		public async Task<Channel> GetByChannelUrlAndPlaylistId(string url, Guid? playlistId)
		{
			// All matching rows are loaded. With duplicates, whichever row comes first is
			// returned. With no match, null goes to the mapper.
			var query = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.ChannelUrl == url && dbChannel.PlaylistId == playlistId.ToString())
                .ToListAsync()
                .ConfigureAwait(true);
			var channel = mapper.Map<Channel>(query.FirstOrDefault());
			return channel;
		}

		/// <summary>
		/// Reads every matching row even though only their existence is reported.
		/// </summary>
		public async Task<bool> CheckChannelExistByChannelUrl(Guid playlistId, string channelUrl)
		{
			var query = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.ChannelUrl == channelUrl && dbChannel.PlaylistId == playlistId.ToString())
                .ToListAsync()
                .ConfigureAwait(true);
			return query.Count > 0;
		}

		/// <summary>
		/// sectionId is matched against PlaylistId. Rows come back in no guaranteed order.
		/// </summary>
		public async Task<Channel[]> GetByPlaylistId(Guid sectionId)
		{
			var query = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.PlaylistId == sectionId.ToString() && dbChannel.ChannelType == ChannelType.Channel)
                .ToListAsync()
                .ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(query);
			return channels;
		}

		public async Task<Channel[]> GetByGroupId(Guid sectionId)
		{
			var query = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.PlaylistId == sectionId.ToString() && dbChannel.ChannelType == ChannelType.Group)
                .ToListAsync()
                .ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(query);
			return channels;
		}

		/// <summary>
		/// Returns plain channels together with GroupAsId rows, but never Group rows.
		/// </summary>
		public async Task<Channel[]> GetByChannelId(Guid sectionId)
		{
			var query = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.PlaylistId == sectionId.ToString() && (dbChannel.ChannelType == ChannelType.Channel || dbChannel.ChannelType == ChannelType.GroupAsId))
                .ToListAsync()
                .ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(query);
			return channels;
		}

		/// <summary>
		/// Ascending OriginalOrder reproduces the playlist's own sequence.
		/// </summary>
		public async Task<Channel[]> GetByPlaylistIdWithOrder(Guid sectionId)
		{
			var query = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.PlaylistId == sectionId.ToString() && dbChannel.ChannelType == ChannelType.Channel)
                .OrderBy(dbChannel => dbChannel.OriginalOrder)
                .ToListAsync()
                .ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(query);
			return channels;
		}

		public async Task<Channel[]> GetByGroupIdWithOrder(Guid sectionId)
		{
			var query = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.PlaylistId == sectionId.ToString() && dbChannel.ChannelType == ChannelType.Group)
                .OrderBy(dbChannel => dbChannel.OriginalOrder)
                .ToListAsync()
                .ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(query);
			return channels;
		}

		public async Task<Channel[]> GetChannelsByPlaylistId(Guid playlistId, ChannelType channelType)
		{
			var query = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.PlaylistId == playlistId.ToString() && dbChannel.ChannelType == channelType)
                .ToListAsync()
                .ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(query);
			return channels;
		}

		/// <summary>
		/// Only Channel rows whose SerieTitle contains the text are returned, from any playlist.
		/// </summary>
		public async Task<Channel[]> SearchByValue(string query)
		{
			var result = await databaseManager
                .Database
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.SerieTitle.Contains(query) && dbChannel.ChannelType == ChannelType.Channel)
                .ToListAsync()
                .ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(result);
			return channels;
		}

		public async Task<Channel[]> GetChannelsByGroupAndSectionId(Guid? sectionId, Guid playlistId, ChannelType channelType, string name)
		{
			var dbQuery = databaseManager
                .Database
                .Table<DbChannel>();

			// A given sectionId wins over name, and name is then ignored. Without a sectionId, the
			// GroupTitle must equal name exactly.
			if (sectionId != null)
				dbQuery = dbQuery.Where(dbChannel => dbChannel.GroupAsId == sectionId.ToString());
			else
				dbQuery = dbQuery.Where(dbChannel => dbChannel.GroupTitle == name);
			dbQuery = dbQuery.Where(dbChannel => dbChannel.PlaylistId == playlistId.ToString() && dbChannel.ChannelType == channelType);
			var query = await dbQuery
                .ToListAsync()
                .ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(query);
			return channels;
		}

		/// <summary>
		/// A null filter argument means that filter is not applied. With no filters at all, the
		/// whole table is returned.
		/// </summary>
		public async Task<Channel[]> GetAllChannelsByTypes(Guid? playlistId, Guid? sectionId, List<Guid?> playlistIds, ChannelType? channelType, string name)
		{
			var query = databaseManager
                .Database
                .Table<DbChannel>();
			// When playlistIds is supplied, playlistId, sectionId and name are all ignored.
			if (playlistIds == null)
			{
				if (playlistId != null)
					query = query.Where(dbChannel => dbChannel.PlaylistId == playlistId.ToString());
				if (sectionId != null)
					query = query.Where(dbChannel => dbChannel.GroupAsId == sectionId.ToString());
				// A blank name or the "All" resource leaves group titles unfiltered.
				if (!(string.IsNullOrWhiteSpace(name) || name == Contracts.Resources.All))
					query = query.Where(dbChannel => dbChannel.GroupTitle == name);
			}
			else
			{
				query = query.Where(dbChannel => playlistIds.Contains(Guid.Parse(dbChannel.PlaylistId)));
			}

			if (channelType.HasValue)
				query = query.Where(dbChannel => dbChannel.ChannelType == channelType.Value);
			var result = await query.ToListAsync().ConfigureAwait(true);
			var channels = mapper.Map<Channel[]>(result);
			return channels;
		}

		/// <summary>
		/// Keeps its own references to what it also hands to the base class.
		/// </summary>
		public ChannelQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
		{
			this.mapper = mapper;
			this.databaseManager = databaseManager;
		}
	}
}
