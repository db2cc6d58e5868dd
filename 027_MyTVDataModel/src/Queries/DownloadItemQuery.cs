using System;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.Core.Utils;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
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

        public async Task<bool> IsDownloaded(string url)
        {
            // Any matching row counts, so duplicate rows for one Url still give true.
            return (await databaseManager.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM [DbDownloadItem] WHERE [Url] = ?",url).ConfigureAwait(false)) > 0;
        }

        public async Task<ServiceModel.DownloadItem[]> Downloaded(string url)
        {
            return (await databaseManager.Query<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [Url] = ?",url).ConfigureAwait(false)).AsParallel().Select(mapper.Map<ServiceModel.DownloadItem>).ToArray();
        }

        public async Task<ServiceModel.DownloadItem[]> FindByText(string value)
        {
            // The value is wrapped as %value%, so a % or _ inside it also acts as a wildcard. A
            // null value becomes %%, which matches every non-null name.
            return (await databaseManager.Query<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [Name] LIKE ?", $"%{value}%").ConfigureAwait(false)).AsParallel().Select(mapper.Map<ServiceModel.DownloadItem>).ToArray();
        }

        public async Task<ServiceModel.DownloadItem> GetById(string entityUrn)
        {
            var item = (await databaseManager.Query<DbDownloadItem>("SELECT * FROM [DbDownloadItem] WHERE [EntityUrn] = ?", entityUrn).ConfigureAwait(false)).FirstOrDefault().ThrowIfNull();
            // A stored row flagged as not existing is reported to callers the same way as a
            // missing row.
            if (!item.Exist)
            {
                return null;
            }
            return mapper.Map<ServiceModel.DownloadItem>(item);
        }

    }
}
