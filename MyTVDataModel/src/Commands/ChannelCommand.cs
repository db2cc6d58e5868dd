/*
 * Writes channels through the batch save of its AutoMapper-based base class. It adds only a
 * channel-array update on top of that base.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class ChannelCommand : AutoMapperCommand<Channel, DbChannel>, IChannelCommand
    {
        public ChannelCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
        }

        #region Interface methods

        public Task<IEnumerable<Channel>> UpdateChannels(Channel[] channels, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The whole array goes to the base's batch save in one call, and what that save
            // returns is the result.
            return SaveAllAsync(channels, cancellationToken);
        }

        #endregion
    }
}
