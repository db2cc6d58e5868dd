using MelviTra.Contracts.Core.DataModel;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.DataModel.Managers;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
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
        /// <summary>
        /// Each filter is applied only when given: ChannelType.All, a null playlistId and a blank
        /// name each drop their condition. Results are sorted by Order.
        /// </summary>
        public async Task<Section[]> FindSections(ChannelType channelType, Guid? playlistId, string name)
        {
            // The "AND " before each condition depends on which earlier conditions are present.
            // Quotes in name are doubled; for example, name "O'Neil" with the other filters off
            // gives WHERE Name LIKE '%O''Neil%'.
            var dbEntities = await this.databaseManager.FindAsync<DbSection>($"SELECT * FROM DbSection {((channelType != ChannelType.All || playlistId != null || !string.IsNullOrWhiteSpace(name)) ? "WHERE" : "")} {(playlistId == null ? "" : $"PlaylistId = '{playlistId}'")} {(string.IsNullOrWhiteSpace(name) ? "" : $"{(playlistId == null ? "" : "AND ")}Name LIKE '%{name.Replace("'", "''")}%'")} {(channelType == ChannelType.All ? "" : (string.IsNullOrWhiteSpace(name) && playlistId == null ? "" : "AND ") + $"ChannelType = {(int)channelType}")} ORDER BY [Order]").ConfigureAwait(false);
            return this.ConvertToContractList(dbEntities);
        }

        /// <summary>
        /// Returns null when no row has this id, or when its channel type differs and the type is
        /// not All.
        /// </summary>
        public async Task<Section> GetSection(Guid sectionId, ChannelType channelType)
        {
            var dbEntities = await this.databaseManager.FindAsync<DbSection>($"SELECT * FROM DbSection WHERE Id = '{sectionId}'{(channelType == ChannelType.All ? "" : $" AND ChannelType = {(int)channelType}")}").ConfigureAwait(false);
            return this.ConvertToContractList(dbEntities).FirstOrDefault();
        }

        /// <summary>
        /// The section name must match exactly, and the playlist is matched by its Url through the
        /// join. Returns the first match or null.
        /// </summary>
        public async Task<Section> GetSectionByPlaylistAndName(string playlistUrl, string sectionName)
        {
            var dbEntities = await this.databaseManager.FindAsync<DbSection>($"SELECT DbSection.* FROM DbSection JOIN DbPlaylist ON DbPlaylist.Id = DbSection.PlaylistId WHERE DbSection.Name = '{sectionName?.Replace("'", "''")}' AND DbPlaylist.Url = '{playlistUrl?.Replace("'", "''")}'").ConfigureAwait(false);
            return this.ConvertToContractList(dbEntities).FirstOrDefault();
        }

        public async Task<Section[]> GetSections(Guid playlistId, string name, ChannelType channelType)
        {
            var query = new StringBuilder($"SELECT * FROM DbSection WHERE PlaylistId = '{playlistId}'");
            // Unlike FindSections, a whitespace-only name still adds a LIKE condition here.
            if (!string.IsNullOrEmpty(name))
            {
                query.Append($" AND Name LIKE '%{name.Replace("'", "''")}%'");
            }
            if (channelType != ChannelType.All)
            {
                query.Append($" AND ChannelType = {(int)channelType}");
            }

            query.Append(" ORDER BY [Order]");

            var dbEntities = await this.databaseManager.FindAsync<DbSection>(query.ToString()).ConfigureAwait(false);
            return this.ConvertToContractList(dbEntities);
        }
    }
}
