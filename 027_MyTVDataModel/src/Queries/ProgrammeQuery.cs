using Microsoft.Extensions.Logging;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using ServiceModel = MyTV.ServiceModel;
using System;
using MelviTra.Core.Extensions;
using MelviTra.Core.Utils;
using MelviTra.Contracts.Core.DataModel;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MyTV.Common.Utilities;

namespace MyTV.DataModel.Queries
{
    /// <summary>
    /// Every method opens its own database context, which is disposed when the method returns.
    /// </summary>
    public class ProgrammeQuery : BaseQuery<ServiceModel.Programme, DbProgramme>, IProgrammeQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IDatabaseManagerConfig databaseManagerConfig;
        private readonly IMapper mapper;

        public async Task<DateTime?> FindProgrammeEndDateAsync(string indexableName)
        {
            using var databaseContext = databaseManagerConfig.CreateContext();
            // SQL picks exact VirtualUrl matches with the latest EndDate first. The in-memory
            // check then compares after removing UrnSuffix and ignoring case, so the first row
            // passing it is the latest-ending match. Returns null when no row passes.
            return (await databaseContext.Connection
                    .QueryAsync<DbProgramme>("SELECT * FROM [DbProgramme] WHERE [VirtualUrl] = ? ORDER BY [EndDate] DESC", 
                        indexableName)
                    .ConfigureAwait(false))
                .FirstOrDefault(r => r.VirtualUrl.IfLikeReplace(Constants.UrnSuffix, string.Empty)
                    .Equals(indexableName, StringComparison.InvariantCultureIgnoreCase))?.EndDate;
        }

        public async Task<ServiceModel.Programme> GetByIdAsync(string indexableName)
        {
            using var databaseContext = databaseManagerConfig.CreateContext();

            // Dates are sent as fixed-width ISO-8601 text with seven fractional digits and
            // compared as text by SQLite. AddHours means ChannelDays counts hours here. For
            // example, with ChannelDays 48 and now 12:00 Monday, the cutoff is 12:00 Saturday.
            var dateNowStr = DateTime.UtcNow.AddHours(-Constants.ChannelDays).ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffK");
            // Takes the earliest-ending programme after the cutoff.
            return mapper.Map<ServiceModel.Programme>((await databaseContext.Connection
                                .QueryAsync<DbProgramme>(
                                    "SELECT * FROM [DbProgramme] WHERE [VirtualUrl] = ? AND [EndDate] > ? ORDER BY [EndDate] ASC LIMIT 1",
                                    indexableName,dateNowStr)
                                .ConfigureAwait(false))
                            .FirstOrDefault().ThrowIfNull());
        }

        public async Task<ServiceModel.Programme> FindWhatsPlaying(string indexableName)
        {
            using var databaseContext = databaseManagerConfig.CreateContext();
            var nowTime = DateTime.UtcNow;
            var dateNowStr = DateTime.UtcNow.AddHours(-Constants.ChannelDays).ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffK");

            // A programme counts as playing when it began at or before now and ends after the
            // cutoff. The earliest-ending one wins.
            var item =  mapper.Map<ServiceModel.Programme>((await databaseContext.Connection
                                .QueryAsync<DbProgramme>(@"SELECT * FROM [DbProgramme] WHERE [VirtualUrl] = ? AND [EndDate] > ? AND [BeginDate] <= ? ORDER BY [EndDate] ASC",
                                    indexableName,dateNowStr,nowTime)
                                .ConfigureAwait(false)).ThrowIfNull()
                            .FirstOrDefault().ThrowIfNull());
            // Skipped when mapping gave null or the title is null. Only Environment.NewLine
            // sequences are removed, so a lone line feed stays on a platform that uses CR LF.
            if (item is { Title: { } })
            {
                item.Title = item.Title.Replace(Environment.NewLine, string.Empty);
            }

            return item;
        }

        public async Task<ServiceModel.Programme[]> GetByIdAsync(string indexableName, DateTime date)
        {
            using var databaseContext = databaseManagerConfig.CreateContext();

            // The window spans ChannelDays hours on either side of date, and both ends are
            // exclusive on EndDate.
            var dateNowStr = date.AddHours(-Constants.ChannelDays).ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffK");
            var dateStr = date.AddHours(Constants.ChannelDays).ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffK");
            return (await databaseContext.Connection
                                .QueryAsync<DbProgramme>(
                                    "SELECT * FROM [DbProgramme] WHERE [VirtualUrl] = ? AND [EndDate] > ? AND [EndDate] < ? ORDER BY [EndDate] ASC",
                                    indexableName, dateNowStr, dateStr)
                                .ConfigureAwait(false))
                            .AsParallel().Select(mapper.Map<ServiceModel.Programme>).ToArray();
        }

        public async Task<ServiceModel.Programme[]> GetByIdAsync(string indexableName, DateTime startDate,DateTime endDate)
        {
            using var databaseContext = databaseManagerConfig.CreateContext();

            // The window is widened by ChannelDays hours before startDate and after endDate.
            var startDateStr = startDate.AddHours(-Constants.ChannelDays).ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffK");
            var endDateStr = endDate.AddHours(Constants.ChannelDays).ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffK");
            return (await databaseContext.Connection
                                .QueryAsync<DbProgramme>(
                                    "SELECT * FROM [DbProgramme] WHERE [VirtualUrl] = ? AND [EndDate] > ? AND [EndDate] < ? ORDER BY [EndDate] ASC",
                                    indexableName, startDateStr, endDateStr)
                                .ConfigureAwait(false))
                            .AsParallel().Select(mapper.Map<ServiceModel.Programme>).ToArray();
        }

        public async Task<ServiceModel.Programme[]> FindAllAsync()
        {
            using var databaseContext = databaseManagerConfig.CreateContext();

            return (await databaseContext.Connection.QueryAsync<DbProgramme>("SELECT * FROM [DbProgramme]").ConfigureAwait(false)).AsParallel().Select(mapper.Map<ServiceModel.Programme>).ToArray();
        }
        public async Task<ServiceModel.Programme[]> FindBySectionIdAsync(string sectionSearchValue, Guid? sectionId)
        {
            // Placeholders and args are appended in the same order. SectionId comes first when
            // given, then Title.
            StringBuilder query = new StringBuilder();
            var args = new List<object>();
            using var databaseContext = databaseManagerConfig.CreateContext();

            query.Append("SELECT * FROM [DbProgramme] WHERE ");
            if (sectionId.IsNotNull())
            {
                query.Append("SectionId = ? AND ");
                args.Add(sectionId);
            }

            query.Append("[Title] LIKE ?");
            // A null search value becomes %%, which matches every non-null title.
            args.Add($"%{sectionSearchValue}%");
            query.Append(" ORDER BY [EndDate] ASC");

            return (await databaseContext.Connection.QueryAsync<DbProgramme>(query.ToString(), args.ToArray()).ConfigureAwait(false)).AsParallel().Select(mapper.Map<ServiceModel.Programme>).ToArray();
        }

        public async Task<IEnumerable<string>> FindAllTitleBySectionId(Guid sectionId)
        {
            using var databaseContext = databaseManagerConfig.CreateContext();

            // Yields one entry per row, so repeated titles appear more than once.
            return (await databaseContext.Connection.QueryAsync<DbProgramme>("SELECT * FROM [DbProgramme] WHERE [SectionId] = ?", sectionId).ConfigureAwait(false)).AsParallel().Select(r => r.Title).ToList();
        }
    }
}
