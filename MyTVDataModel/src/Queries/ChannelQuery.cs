/*
 * Reads channel rows through the database manager's read connection and turns them into Channel
 * objects with the injected mapper. Some filters by section, type or favourite flag go through
 * table expressions. Filters by playlist go through raw SQL that joins each channel to its
 * section, and they start from the InPlaylist text, so the playlist id is always the first bound
 * argument. Most of the public section and search methods hand off to GetInSection or to
 * GetAllChannelsByTypes, which builds its SQL from whichever optional filters are given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.DataModel.Queries
{
	/// <summary>
	/// Every playlist lookup goes through the playlist's sections, whose PlaylistId is stored in
	/// Guid.ToString() form.
	/// </summary>
	public class ChannelQuery : BaseQuery<Channel, DbChannel>, IChannelQuery
	{
		private readonly IMapper mapper;
		/// <summary>
		/// Every query here opens with GetReadConnection, so no method in this class writes.
		/// </summary>
		private readonly IDatabaseManager databaseManager;

		/// <summary>
		/// Without a playlistId the channel is looked up by its url alone.
		/// </summary>
		public async Task<Channel> GetByUrlAsync(string url, CancellationToken cancellationToken = default(CancellationToken), Guid? playlistId = null)
		{
			// With duplicates, whichever row comes first is returned. With no match, null goes to
			// the mapper, which gives null.
			var query = playlistId == null
				? await databaseManager
                .GetReadConnection()
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.Url == url)
                .ToListAsync()
                .ConfigureAwait(true)
				: await databaseManager
                .GetReadConnection()
                .QueryAsync<DbChannel>(InPlaylist + " AND [DbChannel].[Url] = ?", playlistId, url)
                .ConfigureAwait(true);
			// The whole matching list is read before the first element is taken, so every
			// duplicate url is loaded even though only one is returned.
			return mapper.Map<Channel>(query.FirstOrDefault());
		}

		/// <summary>
		/// Counts the matching rows rather than reading them.
		/// </summary>
		public async Task<bool> IsChannelInPlaylist(Guid playlistId, string channelUrl, CancellationToken token = default(CancellationToken))
		{
			// playlistId and channelUrl bind to the two ? placeholders in that order. The join
			// keeps only channels whose section belongs to the playlist.
			var count = await databaseManager
                .GetReadConnection()
                .ExecuteScalarAsync<int>("SELECT COUNT(*) FROM [DbChannel] JOIN [DbSection] ON [DbSection].[Id] = [DbChannel].[SectionId] WHERE [DbSection].[PlaylistId] = ? AND [DbChannel].[Url] = ?", playlistId, channelUrl)
                .ConfigureAwait(true);
			// Duplicates still give true, for example 3 gives true and 0 gives false.
			return count > 0;
		}

		public Task<Channel[]> GetLivesAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			// Only the type filter is set, so live channels from every section and playlist come
			// back ordered by name. Because of the inner join, a channel whose SectionId matches
			// no section is left out.
			return GetAllChannelsByTypes(null, null, ChannelType.Live, null);
		}

		/// <summary>
		/// Only lives with an indexable name can be matched to programmes.
		/// </summary>
		public async Task<Channel[]> GetLivesWithValidIndexableNameAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			// Null and the empty string are checked separately because each is a distinct value. A
			// name made only of spaces passes both checks.
			var query = await databaseManager
                .GetReadConnection()
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.ChannelType == ChannelType.Live && dbChannel.IndexableName != null && dbChannel.IndexableName != "")
                .ToListAsync()
                .ConfigureAwait(true);
			// With no matching rows the mapper gives an empty array.
			return mapper.Map<Channel[]>(query);
		}

		/// <summary>
		/// Ascending Order reproduces the playlist's own sequence.
		/// </summary>
		public async Task<Channel[]> GetAllInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken))
		{
			var query = await databaseManager
                .GetReadConnection()
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.SectionId == sectionId)
                .OrderBy(dbChannel => dbChannel.Order)
                .ToListAsync()
                .ConfigureAwait(true);
			return mapper.Map<Channel[]>(query);
		}

		public Task<Channel[]> GetLivesInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken))
		{
			// favouritesOnly is false, so every live channel in the section is returned in Order
			// sequence.
			return GetInSection(sectionId, ChannelType.Live, false);
		}

		public Task<Channel[]> GetVodsInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return GetInSection(sectionId, ChannelType.Vod, false);
		}

		public Task<Channel[]> GetTvSeriesInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken))
		{
			return GetInSection(sectionId, ChannelType.TvSerie, false);
		}

		public async Task<Channel[]> GetFavouritesInSectionAsync(Guid sectionId, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Favourites of any type in the section are returned, unlike the overload below, which
			// also fixes the type.
			var query = await databaseManager
                .GetReadConnection()
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.SectionId == sectionId && dbChannel.IsFavourite)
                .OrderBy(dbChannel => dbChannel.Order)
                .ToListAsync()
                .ConfigureAwait(true);
			return mapper.Map<Channel[]>(query);
		}

		public Task<Channel[]> GetFavouritesInSectionAsync(Guid sectionId, ChannelType channelType, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The same helper as the per-type section methods, but with the favourite filter
			// added.
			return GetInSection(sectionId, channelType, true);
		}

		public async Task<Channel[]> GetFavouritesInPlaylistAsync(Guid playlistId, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Order is compared across different sections, so their channels interleave. For
			// example, section A with orders 1 and 3 and section B with order 2 give A1, B2, A3.
			var query = await databaseManager
                .GetReadConnection()
                .QueryAsync<DbChannel>(InPlaylist + " AND [DbChannel].[IsFavourite] = 1 ORDER BY [DbChannel].[Order]", playlistId)
                .ConfigureAwait(true);
			return mapper.Map<Channel[]>(query);
		}

		public async Task<Channel[]> GetFavouritesInPlaylistAsync(Guid playlistId, ChannelType channelType, CancellationToken cancellationToken = default(CancellationToken))
		{
			// channelType binds to the second ? after playlistId.
			var query = await databaseManager
                .GetReadConnection()
                .QueryAsync<DbChannel>(InPlaylist + " AND [DbChannel].[IsFavourite] = 1 AND [DbChannel].[ChannelType] = ? ORDER BY [DbChannel].[Order]", playlistId, channelType)
                .ConfigureAwait(true);
			return mapper.Map<Channel[]>(query);
		}

		/// <summary>
		/// A null channel type gives the favourites of every type.
		/// </summary>
		public async Task<Channel[]> GetFavouritesAsync(ChannelType? channelType, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The query is only composed here and runs at ToListAsync, so the optional type filter
			// can still be added with AND.
			var dbQuery = databaseManager
                .GetReadConnection()
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.IsFavourite);
			if (channelType.HasValue)
				dbQuery = dbQuery.Where(dbChannel => dbChannel.ChannelType == channelType.Value);
			// Favourites are sorted by Name rather than Order, since Order values from different
			// sections would interleave.
			var query = await dbQuery
                .OrderBy(dbChannel => dbChannel.Name)
                .ToListAsync()
                .ConfigureAwait(true);
			return mapper.Map<Channel[]>(query);
		}

		public Task<int> NumberOfFavouriteChannelsAsync(Guid playlistId, ChannelType channelType, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The task is returned without awaiting. It counts through the same join used by
			// IsChannelInPlaylist, restricted to favourites of one type.
			return databaseManager
                .GetReadConnection()
                .ExecuteScalarAsync<int>("SELECT COUNT(*) FROM [DbChannel] JOIN [DbSection] ON [DbSection].[Id] = [DbChannel].[SectionId] WHERE [DbSection].[PlaylistId] = ? AND [DbChannel].[IsFavourite] = 1 AND [DbChannel].[ChannelType] = ?", playlistId, channelType);
		}

		public Task<Channel[]> SearchAsync(string name, CancellationToken cancellationToken = default(CancellationToken), Guid? sectionId = null, List<Guid?> playlistIds = null)
		{
			// With no type, every type matches. A null or blank name adds no name filter, so a
			// call with no section and no playlists returns every channel that has a section.
			return GetAllChannelsByTypes(sectionId, playlistIds, null, name);
		}

		public Task<Channel[]> SearchLivesAsync(string name, CancellationToken cancellationToken = default(CancellationToken), Guid? sectionId = null, List<Guid?> playlistIds = null)
		{
			return GetAllChannelsByTypes(sectionId, playlistIds, ChannelType.Live, name);
		}

		public Task<Channel[]> SearchVodsAsync(string name, CancellationToken cancellationToken = default(CancellationToken), Guid? sectionId = null, List<Guid?> playlistIds = null)
		{
			return GetAllChannelsByTypes(sectionId, playlistIds, ChannelType.Vod, name);
		}

		public Task<Channel[]> SearchTvSeriesAsync(string name, CancellationToken cancellationToken = default(CancellationToken), Guid? sectionId = null, List<Guid?> playlistIds = null)
		{
			return GetAllChannelsByTypes(sectionId, playlistIds, ChannelType.TvSerie, name);
		}

		/// <summary>
		/// The first channel of the playlist's first section, or null for an empty playlist.
		/// </summary>
		public async Task<Channel> GetFirstChannelAsync(Guid playlistId, CancellationToken cancellationToken = default(CancellationToken))
		{
			// LIMIT 1 means at most one row is read, ordered by section Order first and then by
			// channel Order within that section.
			var query = await databaseManager
                .GetReadConnection()
                .QueryAsync<DbChannel>(InPlaylist + " ORDER BY [DbSection].[Order], [DbChannel].[Order] LIMIT 1", playlistId)
                .ConfigureAwait(true);
			return mapper.Map<Channel>(query.FirstOrDefault());
		}

		/// <summary>
		/// Only TvSerie rows whose name contains the title are returned, from any playlist.
		/// </summary>
		public async Task<Channel[]> GetTvSeriesByTitleAsync(string serieTitle, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The title only has to appear somewhere in the name, and rows from every playlist are
			// ordered by Order alone.
			var result = await databaseManager
                .GetReadConnection()
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.Name.Contains(serieTitle) && dbChannel.ChannelType == ChannelType.TvSerie)
                .OrderBy(dbChannel => dbChannel.Order)
                .ToListAsync()
                .ConfigureAwait(true);
			return mapper.Map<Channel[]>(result);
		}

		/// <summary>
		/// Shared by the three per-type section methods and the typed favourites overload. The
		/// section and type filters always apply.
		/// </summary>
		private async Task<Channel[]> GetInSection(Guid sectionId, ChannelType channelType, bool favouritesOnly)
		{
			var dbQuery = databaseManager
                .GetReadConnection()
                .Table<DbChannel>()
                .Where(dbChannel => dbChannel.SectionId == sectionId && dbChannel.ChannelType == channelType);
			if (favouritesOnly)
				dbQuery = dbQuery.Where(dbChannel => dbChannel.IsFavourite);
			var query = await dbQuery
                .OrderBy(dbChannel => dbChannel.Order)
                .ToListAsync()
                .ConfigureAwait(true);
			return mapper.Map<Channel[]>(query);
		}

		/// <summary>
		/// A null filter argument means that filter is not applied. With no filters at all, the
		/// whole table is returned.
		/// </summary>
		private async Task<Channel[]> GetAllChannelsByTypes(Guid? sectionId, List<Guid?> playlistIds, ChannelType? channelType, string name)
		{
			// Placeholders and args are appended in the same order.
			var query = new StringBuilder("SELECT [DbChannel].* FROM [DbChannel] JOIN [DbSection] ON [DbSection].[Id] = [DbChannel].[SectionId] WHERE 1 = 1");
			// Each argument is added right after its ? is appended, so the two stay aligned.
			var args = new List<object>();
			// The constant WHERE 1 = 1 lets each optional filter begin with AND, whichever filters
			// are present.
			if (sectionId != null)
			{
				query.Append(" AND [DbChannel].[SectionId] = ?");
				args.Add(sectionId.Value);
			}
			// A list holding only nulls is treated like no list at all, so no playlist filter is
			// applied.
			if (playlistIds != null && playlistIds.Any(id => id.HasValue))
			{
				// Nulls are dropped, for example [null, g1, null, g2] becomes [g1, g2], giving IN
				// (?, ?).
				var ids = playlistIds.Where(id => id.HasValue).Select(id => (object)id.Value).ToArray();
				// One ? per id keeps the count of placeholders equal to ids.Length.
				query.Append($" AND [DbSection].[PlaylistId] IN ({string.Join(", ", ids.Select(id => "?"))})");
				args.AddRange(ids);
			}
			if (channelType.HasValue)
			{
				query.Append(" AND [DbChannel].[ChannelType] = ?");
				args.Add(channelType.Value);
			}
			// A blank name leaves names unfiltered.
			if (!string.IsNullOrWhiteSpace(name))
			{
				query.Append(" AND [DbChannel].[Name] LIKE ?");
				// The name is wrapped in %, so "news" becomes "%news%" and matches it anywhere in
				// the name.
				args.Add($"%{name}%");
			}
			// Every result set from this helper is sorted by name, whatever filters were applied.
			query.Append(" ORDER BY [DbChannel].[Name]");
			var result = await databaseManager
                .GetReadConnection()
                .QueryAsync<DbChannel>(query.ToString(), args.ToArray())
                .ConfigureAwait(true);
			// The rows come from the channel table alone, because the query selects only
			// [DbChannel].* columns.
			return mapper.Map<Channel[]>(result);
		}

		/// <summary>
		/// The channels of one playlist, reached through its sections; the playlist id is the
		/// first parameter.
		/// </summary>
		private const string InPlaylist = "SELECT [DbChannel].* FROM [DbChannel] JOIN [DbSection] ON [DbSection].[Id] = [DbChannel].[SectionId] WHERE [DbSection].[PlaylistId] = ?";

		/// <summary>
		/// Keeps its own references to what it also hands to the base class.
		/// </summary>
		public ChannelQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
		{
			// These copies are what the methods above use. The base class gets the same instances.
			this.mapper = mapper;
			this.databaseManager = databaseManager;
		}
	}
}
