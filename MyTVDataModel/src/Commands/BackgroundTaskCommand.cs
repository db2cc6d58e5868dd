/*
 * Stores background tasks through the AutoMapper-based save of its base class. Creating a task
 * drops any Id it carries before saving it. Updating saves the task with its Id as it stands.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class BackgroundTaskCommand : AutoMapperCommand<BackgroundTask, DbBackgroundTask>, IBackgroundTaskCommand
    {
        public BackgroundTaskCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
        }

        #region Interface methods

        /// <summary>
        /// A new task gets its Id here, which the later updates use.
        /// </summary>
        public Task<BackgroundTask> CreateBackgroundTask(BackgroundTask backgroundTask, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Any Id the caller set is dropped, so the returned task carries only the Id the save
            // gives it.
            backgroundTask.Id = null;
            return SaveAsync(backgroundTask, cancellationToken);
        }

        public Task UpdateBackgroundTask(BackgroundTask backgroundTask, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The Id is passed on unchanged, so this expects a task returned by
            // CreateBackgroundTask.
            return SaveAsync(backgroundTask, cancellationToken);
        }

        #endregion
    }
}
