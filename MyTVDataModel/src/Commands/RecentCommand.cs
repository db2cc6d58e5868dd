using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Exceptions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class RecentCommand : AutoMapperCommand<Recent, DbRecent>, IRecentCommand
    {
        #region Instance references and properties

        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        #endregion

        public RecentCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
            this.databaseManager = databaseManager;
            this.mapper = mapper;
        }

        #region Interface methods

        /// <summary>
        /// An existing record updates the position and then throws RecordExistsException. Only a
        /// new record returns a Recent. A recent is known by its channel's id; past
        /// maxNumberOfItems the oldest recents of the channel's kind go.
        /// </summary>
        public async Task<Recent> AddToRecentsAsync(Channel channel, CancellationToken token = default, TimeSpan? position = null, int maxNumberOfItems = 10)
        {
            var entityUrn = channel.Id.ToString();
            var connection = databaseManager.GetReadWriteConnection();
            var dao = await connection.Table<DbRecent>().Where(r => r.EntityUrn == entityUrn).FirstOrDefaultAsync().ConfigureAwait(false);

            if (dao is not null)
            {
                // A null position keeps the stored one. Watching it again makes it the latest.
                if (position is not null)
                {
                    dao.Position = position;
                }
                dao.LastModifiedDate = DateTime.UtcNow;

                // This update is saved before the throw below, so callers catching the exception
                // still get the position change.
                await connection.UpdateAsync(dao).ConfigureAwait(false);
                RaiseDataModelChanged();

                // This throw and catch is an absorbtion that the DAO being returned from the get call above doesn't have an overriden differentiator.
                throw new RecordExistsException("Recent Command - Upsert: Recent record already exists");
            }

            var recent = new Recent { EntityUrn = entityUrn, Position = position };
            await SaveAsync(recent, token).ConfigureAwait(false);

            // The oldest recents of the channel's kind past the limit go: live channels count
            // against the live limit, all others (films, episodes) against theirs.
            var isLive = channel.ChannelType == ChannelType.Live;
            if (await connection.ExecuteAsync("DELETE FROM [DbRecent] WHERE [Id] IN (SELECT [DbRecent].[Id] FROM [DbRecent] LEFT JOIN [DbChannel] ON [DbChannel].[Id] = [DbRecent].[EntityUrn] " +
                "WHERE IFNULL([DbChannel].[ChannelType] = ?, 0) = ? ORDER BY [DbRecent].[LastModifiedDate] DESC LIMIT -1 OFFSET ?)", (int)ChannelType.Live, isLive, maxNumberOfItems).ConfigureAwait(false) > 0)
            {
                RaiseDataModelChanged();
            }

            return recent;
        }

        #endregion
    }
}
