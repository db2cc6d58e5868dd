using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.DataModel.Specifications;
using MyTV.ServiceModel;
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

        #region Interface methods

        /// <summary>
        /// An existing record updates the position and then throws RecordExistsException. Only a
        /// new record returns a Recent.
        /// </summary>
        public async Task<Recent> Upsert(Channel channel, TimeSpan? position, CancellationToken token = default)
        {
            var specification = new RecentEntityUrnSpecification(channel.EntityUrn(MediaType.Channel));
            var daos = await databaseManager.ForSpecification(specification).ExecuteAsync(1).ConfigureAwait(false);
            var dao = daos.FirstOrDefault();

            if (dao is not null)
            {
                // A null position keeps the stored one. Milliseconds are cast to long, so 1500.9
                // ms is stored as 1500.
                if (position is not null)
                {
                    dao.LastWatchedPosition = (long)position.Value.TotalMilliseconds;
                }

                // This update is saved before the throw below, so callers catching the exception
                // still get the position change.
                await databaseManager.UpdateRecord(dao, token).ConfigureAwait(false);

                // This throw and catch is an absorbtion that the DAO being returned from the get call above doesn't have an overriden differentiator.
                throw new RecordExistsException("Recent Command - Upsert: Recent record already exists");
            }

            var recent = new Recent(channel, position);
            var dbRecent = mapper.Map<DbRecent>(recent);

            await databaseManager.InsertRecord(dbRecent, token).ConfigureAwait(false);

            return recent;
        }

        #endregion
    }
}
