namespace MyTV.DataModel.Commands
{
    using System.Runtime.CompilerServices;
    using MelviTra.Contracts.Core.DataModel;
    using MelviTra.Extensions.NetStandard;
    using global::AutoMapper;
    using Microsoft.Extensions.Logging;
    using MyTV.DataModel.Contracts;
    using MyTV.DataModel.Dao;
    using MyTV.ServiceModel.Enums;

    /// <summary>
    /// Stores download items, using the AutoMapper base to convert them to stored rows.
    /// </summary>
    public class DownloadItemCommand : AutoMapperCommand<ServiceModel.DownloadItem, DbDownloadItem>, IDownloadItemCommand
    {
        /// <summary>
        /// Source of connections and of serialised execution.
        /// </summary>
        private readonly IDatabaseManager databaseManager;
    }
}
