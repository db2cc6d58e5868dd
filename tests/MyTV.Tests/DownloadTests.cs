/*
 * Exercises downloads through a started app host. It covers the start-up job that requeues
 * unfinished items, the progress handler writing byte counts to a stored item, the value
 * converters the download screens use, and the downloads screen listing stored items. Each test
 * seeds DownloadItem rows through IDownloadItemCommand and reads them back by EntityUrn with
 * IDownloadItemQuery, so the stored rows are the state shared between steps.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MvvmCross.Navigation;
using MyTV.Core.Contracts;
using MyTV.Core.ValueConverters;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.Host;
using MyTV.ServiceModel;
using Xunit;

namespace MyTV.Tests
{
    /// <summary>
    /// Downloads of programmes and movies: off in this build, but the start-up job that
    /// reschedules the downloads left from the last session runs.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>
        /// Finds the restore job among the Direct jobs by its interface; Single fails the test if
        /// none or more than one matches.
        /// </summary>
        private static IJob RestoreJob(AppHost host) =>
            host.Resolve<IJobResolver>().GetByType(MelviTra.ServiceModel.Core.Enums.JobType.Direct).Single(job => job is IRestoreBackgroundDownloadsJob);

        [Fact]
        public async Task RestoreReschedulesOnlyTheUnfinishedDownloads()
        {
            using var host = await AppHost.StartAsync();
            // ClipServer serves the clip ClipServer.Wav(1). The rescheduled download therefore has
            // real bytes to write, and the file's length can be compared with the clip's.
            using var server = new ClipServer(ClipServer.Wav(1));
            var command = host.Resolve<IDownloadItemCommand>();
            var unfinished = await command.SaveAsync(new DownloadItem { Name = "Alien", Url = server.Uri.ToString(), Path = Path.Combine(host.Setup.DataFolder, "alien.wav"), DownloadStatus = DownloadStatus.Downloading, EntityUrn = "vod:alien" });
            // Both items point at the same URL, so only their status can decide which one is
            // rescheduled.
            var finished = await command.SaveAsync(new DownloadItem { Name = "Heat", Url = server.Uri.ToString(), Path = Path.Combine(host.Setup.DataFolder, "heat.wav"), DownloadStatus = DownloadStatus.Downloaded, EntityUrn = "vod:heat" });

            Assert.True(await RestoreJob(host).RunAsync());

            // The manager exposes its downloads keyed by item Id, each value awaitable. The cast
            // fails the test if another manager type is registered.
            var downloads = ((HostScheduleBackgroundDownloadManager)host.Resolve<IScheduleBackgroundDownloadManager>()).Downloads;
            Assert.Equal(new[] { unfinished.Id.Value }, downloads.Keys);
            // Awaiting the entry makes the assertions below run only after that download has
            // finished.
            await downloads[unfinished.Id.Value];
            Assert.Equal(ClipServer.Wav(1).Length, new FileInfo(unfinished.Path).Length);
            Assert.Equal(DownloadStatus.Downloaded, (await host.Resolve<IDownloadItemQuery>().GetByEntityUrnAsync("vod:alien")).DownloadStatus);
            // The finished item's file was never created here, so its absence shows no download
            // ran for it.
            Assert.False(File.Exists(finished.Path));
        }

        [Fact]
        public async Task ProgressHandlerStoresTheProgressAndStatusOfTheItemSavedToTheFile()
        {
            using var host = await AppHost.StartAsync();
            var command = host.Resolve<IDownloadItemCommand>();
            var path = Path.Combine(host.Setup.DataFolder, "alien.ts");
            await command.SaveAsync(new DownloadItem { Name = "Alien", Url = "http://127.0.0.1/alien.ts", Path = path, DownloadStatus = DownloadStatus.Pending, EntityUrn = "vod:alien" });
            await command.SaveAsync(new DownloadItem { Name = "Heat", Url = "http://127.0.0.1/heat.ts", Path = Path.Combine(host.Setup.DataFolder, "heat.ts"), DownloadStatus = DownloadStatus.Pending, EntityUrn = "vod:heat" });
            // FileNameToSave equals Alien's stored Path and differs from Heat's, so the handler's
            // update should land on Alien alone.
            var progress = new DownloadProgress { FileNameToSave = path, Uri = new Uri("http://127.0.0.1/alien.ts") };
            // Reporting 250 of 1000 bytes through StreamProgress fills the progress object. That
            // is what leads to the stored (Downloading, 1000, 250) checked below.
            new StreamProgress(1000, progress).Report(250);

            await host.Resolve<IDownloadProgressHandler>().OnDownloadProgressAsync(progress, DownloadStatus.Downloading);

            var query = host.Resolve<IDownloadItemQuery>();
            var alien = await query.GetByEntityUrnAsync("vod:alien");
            Assert.Equal((DownloadStatus.Downloading, 1000L, 250L), (alien.DownloadStatus, alien.TotalBytesLength, alien.DownloadedLength));
            var heat = await query.GetByEntityUrnAsync("vod:heat");
            // Heat keeps its saved Pending status and zero lengths, which shows the handler
            // touched one row.
            Assert.Equal((DownloadStatus.Pending, 0L, 0L), (heat.DownloadStatus, heat.TotalBytesLength, heat.DownloadedLength));
        }

        [Fact]
        public void DownloadConvertersReadTheStatusAndTheDownloadDate()
        {
            var culture = CultureInfo.InvariantCulture;
            // Error and Cancelled convert to true; a null status converts to false.
            Assert.Equal(new object[] { true, true, false }, new DownloadStatus?[] { DownloadStatus.Error, DownloadStatus.Cancelled, null }.Select(status => new DownloadStatusIsCancelledOrErrorValueConverter().Convert(status, typeof(bool), null, culture)));
            // Schedule and Pending convert to true; Downloading converts to false.
            Assert.Equal(new object[] { true, true, false }, new DownloadStatus?[] { DownloadStatus.Schedule, DownloadStatus.Pending, DownloadStatus.Downloading }.Select(status => new DownloadStatusIsScheduleOrPendingValueConverter().Convert(status, typeof(bool), null, culture)));

            var programme = new Programme { Download = new DateTime(2024, 3, 5, 21, 30, 0, DateTimeKind.Local) };
            // A local 21:30 on 5 March comes out time first, then day/month: "21:30 05/03", under
            // the invariant culture.
            Assert.Equal("21:30 05/03", new ProgrammeDownloadDateValueConverter().Convert(programme, typeof(string), null, culture));
        }

        [Fact]
        public async Task DownloadsScreenListsTheStoredDownloadItemsAndStartsNone()
        {
            using var host = await AppHost.StartAsync();
            var command = host.Resolve<IDownloadItemCommand>();
            await command.SaveAsync(new DownloadItem { Name = "Alien", Url = "http://127.0.0.1/alien.ts", Path = Path.Combine(host.Setup.DataFolder, "alien.ts"), DownloadStatus = DownloadStatus.Pending, EntityUrn = "vod:alien" });
            await command.SaveAsync(new DownloadItem { Name = "Heat", Url = "http://127.0.0.1/heat.ts", Path = Path.Combine(host.Setup.DataFolder, "heat.ts"), DownloadStatus = DownloadStatus.Downloaded, EntityUrn = "vod:heat" });

            // The playlist is passed as the screen's parameter, and its name becomes the screen's
            // Name.
            await host.Resolve<IMvxNavigationService>().Navigate<ProgrammeDownloadsViewModel, Playlist>(new Playlist { Name = "Home" });
            var downloads = host.Setup.Presenter.Stack.OfType<ProgrammeDownloadsViewModel>().Single();

            Assert.Equal("Home", downloads.Name);
            Assert.Equal(new[] { "Alien", "Heat" }, downloads.Downloads.Select(d => d.DownloadItem.Name).OrderBy(n => n));
            Assert.True(downloads.LoadingViewModel.HasItems);
            // Opening the list must start nothing: the manager's map stays empty and Alien stays
            // Pending.
            Assert.Empty(((HostScheduleBackgroundDownloadManager)host.Resolve<IScheduleBackgroundDownloadManager>()).Downloads);
            Assert.Equal(DownloadStatus.Pending, (await host.Resolve<IDownloadItemQuery>().GetByEntityUrnAsync("vod:alien")).DownloadStatus);

            // The list follows one change, then the next once it appears again: here when a
            // screen shown over it closes.
            Task SaveAsync(string name) => command.SaveAsync(new DownloadItem { Name = name, Url = $"http://127.0.0.1/{name}.ts", Path = Path.Combine(host.Setup.DataFolder, $"{name}.ts"), DownloadStatus = DownloadStatus.Pending, EntityUrn = $"vod:{name}" });
            await SaveAsync("Jaws");
            // The wait lets the list pick up the saved Jaws item asynchronously rather than right
            // after the save.
            await AppHost.WaitUntilAsync(() => downloads.Downloads.Count == 3);
            await host.Resolve<IMvxNavigationService>().Navigate<SettingsViewModel>();
            // Stack.Last() is the Settings screen just pushed, so closing it leaves the downloads
            // list on top again before Cars is saved.
            await host.Resolve<IMvxNavigationService>().Close(host.Setup.Presenter.Stack.Last());
            await SaveAsync("Cars");
            await AppHost.WaitUntilAsync(() => downloads.Downloads.Count == 4);
        }
    }
}
