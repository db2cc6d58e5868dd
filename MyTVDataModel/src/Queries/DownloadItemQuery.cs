/*
 * Looks up download rows in the DbDownloadItem table by matching one column against a bound
 * parameter, or by status, and turns each row into a service DownloadItem through the mapper.
 * Every method opens a read connection from the database manager and runs one SQL statement. List
 * methods return an empty array when nothing matches, and single-item methods return the first row
 * or null. The methods share only the injected mapper and database manager, so they can be called
 * in any order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MelviTra.ServiceModel.Core.Enums;
using ServiceModel = MyTV.ServiceModel;

namespace MyTV.DataModel.Queries
{
    /// <summary>
    /// Read-only lookups of download rows by Url, by name text or by EntityUrn, mapped to service
    /// models.
    /// </summary>
    public class DownloadItemQuery : BaseQuery<ServiceModel.DownloadItem,DbDownloadItem>, IDownloadItemQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        /// <summary>
        /// Both dependencies go to the base class and are also kept in fields, since the queries
        /// below use them directly.
        /// </summary>
        public DownloadItemQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
        {
            this.mapper = mapper;
            this.databaseManager = databaseManager;
        }

        public async Task<bool> ExistsAsync(string url, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Any matching row counts, so duplicate rows for one Url still give true.
            return (await databaseManager.GetReadConnection().ExecuteScalarAsync<int>("SELECT COUNT(*) FROM [DbDownloadItem] WHERE [Url] = ?",url).ConfigureAwait(false)) > 0;
        }

        public async Task<ServiceModel.DownloadItem[]> GetByUrlAsync(string url, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Every row with that exact Url is returned, so duplicate rows come back as several
            // items. With no ORDER BY, their order is whatever the database gives.
            return (await databaseManager.GetReadConnection().QueryAsync<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [Url] = ?",url).ConfigureAwait(false)).Select(mapper.Map<ServiceModel.DownloadItem>).ToArray();
        }

        public async Task<ServiceModel.DownloadItem[]> GetPendingsAndDownloadingsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The two statuses are bound as separate parameters to the IN list, and a row in
            // either one is returned.
            return (await databaseManager.GetReadConnection().QueryAsync<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [DownloadStatus] IN (?, ?)", DownloadStatus.Pending, DownloadStatus.Downloading).ConfigureAwait(false)).Select(mapper.Map<ServiceModel.DownloadItem>).ToArray();
        }

        public async Task<ServiceModel.DownloadItem[]> GetScheduledAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return (await databaseManager.GetReadConnection().QueryAsync<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [DownloadStatus] = ?", DownloadStatus.Schedule).ConfigureAwait(false)).Select(mapper.Map<ServiceModel.DownloadItem>).ToArray();
        }

        /// <summary>
        /// Downloads of no entity, such as a movie downloaded on its own.
        /// </summary>
        public async Task<ServiceModel.DownloadItem[]> GetStandaloneAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // IS NULL picks only rows whose EntityUrn holds no value; a plain = comparison would
            // never match a NULL.
            return (await databaseManager.GetReadConnection().QueryAsync<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [EntityUrn] IS NULL").ConfigureAwait(false)).Select(mapper.Map<ServiceModel.DownloadItem>).ToArray();
        }

        public async Task<ServiceModel.DownloadItem[]> FindByText(string value)
        {
            // The value is wrapped as %value%, so a % or _ inside it also acts as a wildcard. A
            // null value becomes %%, which matches every non-null name.
            return (await databaseManager.GetReadConnection().QueryAsync<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [Name] LIKE ?", $"%{value}%").ConfigureAwait(false)).Select(mapper.Map<ServiceModel.DownloadItem>).ToArray();
        }

        public async Task<ServiceModel.DownloadItem> GetByEntityUrnAsync(string entityUrn, CancellationToken cancellationToken = default(CancellationToken))
        {
            // If several rows share the EntityUrn, only the first the database returns is used.
            // With no ORDER BY, which row that is isn't fixed.
            var item = (await databaseManager.GetReadConnection().QueryAsync<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [EntityUrn] = ?", entityUrn).ConfigureAwait(false)).FirstOrDefault();
            // A missing row is reported to callers as null.
            if (item is null)
            {
                return null;
            }
            return mapper.Map<ServiceModel.DownloadItem>(item);
        }

        public async Task<ServiceModel.DownloadItem> GetByFileNameAsync(string fileName, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The argument is compared for equality with the Path column, so it has to match the
            // stored value exactly; a partial name finds nothing.
            var item = (await databaseManager.GetReadConnection().QueryAsync<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [Path] = ?", fileName).ConfigureAwait(false)).FirstOrDefault();
            return item is null ? null : mapper.Map<ServiceModel.DownloadItem>(item);
        }
    }
}
