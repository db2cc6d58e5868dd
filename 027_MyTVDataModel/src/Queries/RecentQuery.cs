using System;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.Core.Extensions;
using MelviTra.Core.Utils;
using AutoMapper;
using MyTV.BackendService.Common.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using Constants = MyTV.BackendService.Common.Constants;

namespace MyTV.DataModel.Queries
{
    public class RecentQuery : BaseQuery<ServiceModel.Recent, DbRecent>, IRecentQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        /// <summary>
        /// Returns the stored recent entry. For a non-radio channel with no stored entry, it builds
        /// a new one from the channel, which is not written to the database here. Radio channels
        /// without a row give null.
        /// </summary>
        public async Task<ServiceModel.Recent> GetByIdAsync(string entityUrn,Channel channel)
        {
            var item =  mapper.Map<ServiceModel.Recent>((await databaseManager
                            .Query<DbRecent>("SELECT * FROM [DbRecent] WHERE [EntityUrn] = ?",entityUrn).ConfigureAwait(false))
                        .FirstOrDefault().ThrowIfNull());
            // Short-circuit evaluation means channel is read only when no row was found.
            if (item is null && !channel.EntityUrn.StartsWith(BackendService.Common.Constants.RadioPrefix))
            {
                return new Recent
                {
                    EntityUrn = entityUrn,
                    ChannelId = channel.Id.ConvertToIdType<Guid>().ThrowIfNull(),
                    Name = channel.Name,
                    PreferredHostUrl = channel.PreferredHostUrl,
                    VirtualUrls = new[] { channel.VirtualUrl }
                };
            }
            return item;
        }
    }
}
