using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MelviTra.Contracts.Core.RestService;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.Commands
{
    /// <summary>
    /// Adds the download of the settings pages. All other behaviour comes from AutoMapperCommand
    /// for Setting and DbSetting.
    /// </summary>
    public class SettingCommand : AutoMapperCommand<Setting, DbSetting>, ISettingCommand
    {
        private readonly IDownloadService downloadService;

        public SettingCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, IMvxMainThreadAsyncDispatcher asyncDispatcher, IDownloadService downloadService) : base(databaseManager, mapper, loggerFactory, asyncDispatcher)
        {
            this.downloadService = downloadService;
        }

        /// <summary>
        /// The page is downloaded to its file, which is then read back.
        /// </summary>
        public async Task<string> GetUrlSettingDataAsync(DownloadSettingData downloadSettingData, CancellationToken cancellationToken = default(CancellationToken))
        {
            var filePath = await this.downloadService.DownloadFileAsync(downloadSettingData.Url, cancellationToken: cancellationToken, destinationFilePath: downloadSettingData.FilePath).ConfigureAwait(false);
            return await File.ReadAllTextAsync(filePath, cancellationToken).ConfigureAwait(false);
        }
    }
}
