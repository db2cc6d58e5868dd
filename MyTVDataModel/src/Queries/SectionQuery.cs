/*
 * Reads playlist sections through the database manager's read connection and turns the DbSection
 * rows into Section contracts with the base query's conversion helpers. The type-specific searches
 * and GetAllAsync all go through FindSections, which builds one parameterized SQL statement from
 * the filters it is given. When a read is recursive, LoadChannelsAsync then runs a separate
 * channel query for each section and maps the rows with the mapper. GetReadConnection blocks until
 * the manager's tables exist, so the first query may wait for table creation.
 */
using MelviTra.Contracts.Core.DataModel;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.DataModel.Managers;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Queries
{
    /// <summary>
    /// Reads playlist sections from the DbSection table and maps the rows to Section contracts.
    /// </summary>
    public class SectionQuery : BaseQuery<Section, DbSection>, ISectionQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;
        public SectionQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
        {
            this.mapper = mapper;
            this.databaseManager = databaseManager;
        }

        /// <summary>
        /// Recursive reads fill the section's channels.
        /// </summary>
        public override async Task<Section> GetSingleAsync(Guid id, CancellationToken cancellationToken = default, bool recursive = false)
        {
            var section = await base.GetSingleAsync(id, cancellationToken, recursive).ConfigureAwait(false);
            // A recursive read wraps the section in a one-element array and passes no channel
            // type, so every channel type is loaded; element 0 is that same section object, now
            // with its Channels filled.
            return recursive && section != null ? (await this.LoadChannelsAsync(new[] { section }).ConfigureAwait(false))[0] : section;
        }

        public Task<int> NumberOfChannelsAsync(Guid sectionId, ChannelType channelType, CancellationToken cancellationToken = default)
        {
            // Counts DbChannel rows directly without checking that the section exists, so an
            // unknown sectionId gives 0.
            return this.databaseManager.GetReadConnection().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM DbChannel WHERE SectionId = ? AND ChannelType = ?", sectionId, channelType);
        }

        public Task<Section[]> SearchLivesAsync(string query, Guid? playlistId, CancellationToken cancellationToken = default, bool recursive = false)
        {
            // The search text becomes FindSections' name filter, so a blank or whitespace query
            // lists every section holding live channels.
            return this.FindSections(ChannelType.Live, playlistId, query, recursive);
        }

        public Task<Section[]> SearchVodsAsync(string query, Guid? playlistId, CancellationToken cancellationToken = default, bool recursive = false)
        {
            return this.FindSections(ChannelType.Vod, playlistId, query, recursive);
        }

        public Task<Section[]> SearchTvSeriesAsync(string query, Guid? playlistId, CancellationToken cancellationToken = default, bool recursive = false)
        {
            return this.FindSections(ChannelType.TvSerie, playlistId, query, recursive);
        }

        public async Task<Section> GetByChannelAsync(Guid channelId, CancellationToken cancellationToken = default)
        {
            // Returns null when no channel has this Id or its SectionId matches no section row.
            var dbEntities = await this.databaseManager.GetReadConnection().QueryAsync<DbSection>("SELECT DbSection.* FROM DbSection JOIN DbChannel ON DbChannel.SectionId = DbSection.Id WHERE DbChannel.Id = ?", channelId).ConfigureAwait(false);
            return this.ConvertToContractList(dbEntities).FirstOrDefault();
        }

        public Task<Section[]> GetAllAsync(ChannelType channelType, CancellationToken cancellationToken = default, bool recursive = false, Guid? playlistId = default)
        {
            // A null name skips the LIKE filter, so only the channel type and the optional
            // playlist restrict the result.
            return this.FindSections(channelType, playlistId, null, recursive);
        }

        /// <summary>
        /// The section name must match exactly, and the playlist is matched by its Url through the
        /// join. Returns the first match or null.
        /// </summary>
        public async Task<Section> GetSectionWithPlaylistUrlAndNameAsync(string playlistUrl, string sectionName, CancellationToken cancellationToken = default)
        {
            var dbEntities = await this.databaseManager.GetReadConnection().QueryAsync<DbSection>("SELECT DbSection.* FROM DbSection JOIN DbPlaylist ON DbPlaylist.Id = DbSection.PlaylistId WHERE DbSection.Name = ? AND DbPlaylist.M3UUrl = ?", sectionName, playlistUrl).ConfigureAwait(false);
            return this.ConvertToContractList(dbEntities).FirstOrDefault();
        }

        /// <summary>
        /// A section holds a type when it has a channel of that type: a null playlistId and a
        /// blank name each drop their condition. Results are sorted by Order. A recursive read
        /// fills each section with its channels of that type.
        /// </summary>
        private async Task<Section[]> FindSections(ChannelType channelType, Guid? playlistId, string name, bool recursive)
        {
            // Placeholders and args are appended in the same order.
            var query = new StringBuilder("SELECT * FROM DbSection WHERE EXISTS (SELECT 1 FROM DbChannel WHERE DbChannel.SectionId = DbSection.Id AND DbChannel.ChannelType = ?)");
            // channelType goes first because it fills the placeholder in the EXISTS subquery,
            // which comes before any appended condition.
            var args = new List<object> { channelType };
            if (playlistId != null)
            {
                query.Append(" AND PlaylistId = ?");
                args.Add(playlistId.Value);
            }
            if (!string.IsNullOrWhiteSpace(name))
            {
                query.Append(" AND Name LIKE ?");
                // Wrapping the text in % makes this a substring match: "news" becomes "%news%" and
                // matches "World News", since SQLite's LIKE ignores ASCII case by default.
                args.Add($"%{name}%");
            }

            // Order is bracketed because ORDER is an SQL keyword and would otherwise break the
            // statement.
            query.Append(" ORDER BY [Order]");

            var dbEntities = await this.databaseManager.GetReadConnection().QueryAsync<DbSection>(query.ToString(), args.ToArray()).ConfigureAwait(false);
            var sections = this.ConvertToContractList(dbEntities);
            // Passing channelType keeps only channels of the searched type, so a section that also
            // has VOD channels shows just its live ones in a live search.
            return recursive ? await this.LoadChannelsAsync(sections, channelType).ConfigureAwait(false) : sections;
        }

        private async Task<Section[]> LoadChannelsAsync(Section[] sections, ChannelType? channelType = null)
        {
            foreach (var section in sections)
            {
                // Id is nullable on the contract, and .Value throws if a section has no Id.
                var sectionId = section.Id.Value;
                // Each section costs one query, which loads all of its channels sorted by Order;
                // the type filter is applied afterwards in memory.
                var channels = await this.databaseManager.GetReadConnection().Table<DbChannel>().Where(c => c.SectionId == sectionId).OrderBy(c => c.Order).ToListAsync().ConfigureAwait(false);
                // A null channelType keeps every channel. Where keeps the Order sorting of the
                // query, and the assignment replaces any Channels the section already had.
                section.Channels = channels.Where(c => channelType == null || c.ChannelType == channelType).Select(this.mapper.Map<Channel>).ToList();
            }

            // Returns the same array it was given, with each section changed in place.
            return sections;
        }
    }
}
