/*
 * Answers read-only questions about the stored programme guide: when it last changed, what is on
 * now and next for a channel, what is scheduled today, and which live channels have no programmes
 * ahead. Each method takes the read connection from the database manager and runs one
 * parameterised SQL or table query. Rows are turned into service-model programmes through the
 * mapper. Channels are matched by indexable name. Time windows are worked out again on every call,
 * so the same call gives different results as the clock moves.
 */
using Microsoft.Extensions.Logging;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using ServiceModel = MyTV.ServiceModel;
using System;
using MelviTra.Contracts.Core.DataModel;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using MyTV.ServiceModel.Enums;

namespace MyTV.DataModel.Queries
{
    /// <summary>
    /// Every method reads through the database manager's connection. Programme times are stored
    /// in UTC and compared with the UTC time; today is the device's day, from its local midnight.
    /// </summary>
    public class ProgrammeQuery : BaseQuery<ServiceModel.Programme, DbProgramme>, IProgrammeQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IDatabaseManagerConfig databaseManagerConfig;
        private readonly IMapper mapper;

        public ProgrammeQuery(IMapper mapper, IDatabaseManager databaseManager, IDatabaseManagerConfig databaseManagerConfig) : base(mapper, databaseManager)
        {
            this.mapper = mapper;
            this.databaseManager = databaseManager;
            this.databaseManagerConfig = databaseManagerConfig;
        }

        /// <summary>
        /// Takes the row with the newest LastModifiedDate. An empty table gives null, because
        /// FirstOrDefaultAsync returns null and the null-conditional stops there.
        /// </summary>
        public async Task<DateTime?> GetLastUpdateAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return (await databaseManager.GetReadConnection()
                    .Table<DbProgramme>()
                    .OrderByDescending(r => r.LastModifiedDate)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false))?.LastModifiedDate;
        }

        public async Task<ServiceModel.Programme> GetCurrentProgrammeForChannelAsync(string indexableName, CancellationToken token = default(CancellationToken))
        {
            // Read once so that both the end and start comparisons use the same instant.
            var nowTime = DateTime.UtcNow;

            // A programme counts as playing when it began at or before now and ends after now.
            // The latest-starting one wins.
            var item =  mapper.Map<ServiceModel.Programme>((await databaseManager.GetReadConnection()
                                .QueryAsync<DbProgramme>(@"SELECT * FROM [DbProgramme] WHERE [IndexableName] = ? AND [EndDate] > ? AND [StartDate] <= ? ORDER BY [StartDate] DESC LIMIT 1",
                                    indexableName,nowTime,nowTime)
                                .ConfigureAwait(false))
                            .FirstOrDefault());
            // Matches only a non-null programme with a non-null Title, which covers both "nothing
            // playing" and "no title".
            if (item is { Title: { } })
            {
                // Removes only the exact platform newline sequence. For example, where it is
                // "\r\n", a lone "\n" in the title stays.
                item.Title = item.Title.Replace(Environment.NewLine, string.Empty);
            }

            return item;
        }

        /// <summary>
        /// Strictly after now: a programme starting exactly now is treated as current by the method
        /// above, not as next. Returns null when nothing is scheduled ahead.
        /// </summary>
        public async Task<ServiceModel.Programme> GetNextProgrammeForChannelAsync(string indexableName, CancellationToken token = default(CancellationToken))
        {
            // Takes the earliest programme starting after now.
            return mapper.Map<ServiceModel.Programme>((await databaseManager.GetReadConnection()
                                .QueryAsync<DbProgramme>(
                                    "SELECT * FROM [DbProgramme] WHERE [IndexableName] = ? AND [StartDate] > ? ORDER BY [StartDate] ASC LIMIT 1",
                                    indexableName,DateTime.UtcNow)
                                .ConfigureAwait(false))
                            .FirstOrDefault());
        }

        /// <summary>
        /// For example, on a device at UTC+2 the window is 22:00 UTC the previous day up to 22:00
        /// UTC today. An empty window yields an empty array.
        /// </summary>
        public async Task<ServiceModel.Programme[]> GetAllForTodayAsync(string indexableName, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Today runs from midnight to midnight; a programme belongs to the day it starts in.
            return (await databaseManager.GetReadConnection()
                                .QueryAsync<DbProgramme>(
                                    "SELECT * FROM [DbProgramme] WHERE [IndexableName] = ? AND [StartDate] >= ? AND [StartDate] < ? ORDER BY [StartDate] ASC",
                                    indexableName, DateTime.Today.ToUniversalTime(), DateTime.Today.AddDays(1).ToUniversalTime())
                                .ConfigureAwait(false))
                            .Select(mapper.Map<ServiceModel.Programme>).ToArray();
        }

        /// <summary>
        /// A programme that began yesterday and is still running is counted here, but not by
        /// NumberOfProgrammesTodayAsync. A programme starting after tomorrow's local midnight is
        /// never counted.
        /// </summary>
        public Task<int> NumberOfProgrammesRemainingForTodayAsync(string indexableName, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The programme playing now counts as remaining.
            return databaseManager.GetReadConnection()
                                .ExecuteScalarAsync<int>(
                                    "SELECT COUNT(*) FROM [DbProgramme] WHERE [IndexableName] = ? AND [EndDate] > ? AND [StartDate] < ?",
                                    indexableName, DateTime.UtcNow, DateTime.Today.AddDays(1).ToUniversalTime());
        }

        /// <summary>
        /// Uses the same start-time window as GetAllForTodayAsync, so the count matches the length
        /// of that array.
        /// </summary>
        public Task<int> NumberOfProgrammesTodayAsync(string indexableName, CancellationToken cancellationToken = default(CancellationToken))
        {
            return databaseManager.GetReadConnection()
                                .ExecuteScalarAsync<int>(
                                    "SELECT COUNT(*) FROM [DbProgramme] WHERE [IndexableName] = ? AND [StartDate] >= ? AND [StartDate] < ?",
                                    indexableName, DateTime.Today.ToUniversalTime(), DateTime.Today.AddDays(1).ToUniversalTime());
        }

        /// <summary>
        /// The indexable names of the live channels, of one section when given, that have no
        /// programme ending after dateTime.
        /// </summary>
        public async Task<string[]> GetIndexableNamesWithoutProgrammesAsync(DateTime dateTime, Guid? sectionId = null, CancellationToken token = default(CancellationToken))
        {
            // Placeholders and args are appended in the same order. SectionId comes first when
            // given, then the date.
            StringBuilder query = new StringBuilder();
            var args = new List<object>();

            // The channel type is a bound parameter. Channels with an empty indexable name are
            // excluded, and DISTINCT lists a name shared by several channels only once.
            query.Append("SELECT DISTINCT [IndexableName] FROM [DbChannel] WHERE [ChannelType] = ? AND [IndexableName] <> '' AND ");
            args.Add(ChannelType.Live);
            if (sectionId.HasValue)
            {
                query.Append("[SectionId] = ? AND ");
                args.Add(sectionId.Value);
            }

            // Correlated check: a channel is returned when it has no programmes at all, or when
            // all of them end at or before dateTime. A last programme ending exactly at dateTime
            // still qualifies, because the test is strictly greater.
            query.Append("NOT EXISTS (SELECT 1 FROM [DbProgramme] WHERE [DbProgramme].[IndexableName] = [DbChannel].[IndexableName] AND [DbProgramme].[EndDate] > ?)");
            args.Add(dateTime);

            // Yields an empty array when every matching channel has a later programme.
            return (await databaseManager.GetReadConnection().QueryScalarsAsync<string>(query.ToString(), args.ToArray()).ConfigureAwait(false)).ToArray();
        }

        /// <summary>
        /// Counts every programme row, whatever its channel or time.
        /// </summary>
        public Task<int> NumberOfProgrammesAsync(CancellationToken token = default(CancellationToken))
        {
            return databaseManager.GetReadConnection().Table<DbProgramme>().CountAsync();
        }
    }
}
