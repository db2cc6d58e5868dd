/*
 * Drives the programme guide through the app host. The scheduled updater job loads guide data for
 * the stored live channels, each change is reported with an EpgChangedMessage, and an open grid
 * reloads. The cleanup job prunes old programmes, and a failed update keeps what is stored. The
 * last test covers the custom EPG screen's validation and what it sends to the backend. Jobs are
 * looked up through IJobResolver by their interface's full name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MelviTra.Contracts.Core.JobManager;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MyTV.Backend.Enums;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Messages;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Settings;
using Xunit;
using static MyTV.Tests.AppHost;

namespace MyTV.Tests
{
    /// <summary>
    /// The programme guide: the updater fetches it from the backend stand-in (its XMLTV guide of
    /// demo.one, demo.two and demo.news) for the stored live channels, the grid shows it, the
    /// cleanup job prunes it; the custom EPG request.
    /// </summary>
    public class EpgTests
    {
        /// <summary>
        /// The eight demo.one titles, one per three-hour slot of a UTC day, so the slot index is
        /// hour / 3. At 14:00 UTC the slot is 4, "Quiz".
        /// </summary>
        private static readonly string[] DemoOne = { "Morning Show", "Cartoons", "Midday News", "Afternoon Film", "Quiz", "Evening News", "Drama", "Late Show" };

        /// <summary>
        /// A playlist whose live channels are the guide's: "Live" with demo.one and demo.two, "News"
        /// with demo.news.
        /// </summary>
        private static Task<Playlist> StoreGuideChannelsAsync(AppHost host) =>
            host.StorePlaylistAsync("Demo", NewSection("Live", 0, NewChannel("demo.one", ChannelType.Live), NewChannel("demo.two", ChannelType.Live)), NewSection("News", 1, NewChannel("demo.news", ChannelType.Live)));

        /// <summary>
        /// The job's interface FullName is the key it is registered under, and RunAsync runs it
        /// once, awaited by the test.
        /// </summary>
        private static Task RunJobAsync<TJob>(AppHost host) where TJob : IJob =>
            host.Resolve<IJobResolver>().Get(typeof(TJob).FullName).RunAsync();

        /// <summary>
        /// Run under a zone other than UTC (.ci/run does), it checks that the current programme
        /// and the grid's day are the phone's, while the guide's times are stored in UTC.
        /// </summary>
        [Fact]
        public async Task ScheduledJobFetchesAndStoresTheGuideAndTheOpenGridShowsTheDay()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StoreGuideChannelsAsync(host);
            var changes = new List<EpgChangedMessage>();
            // Holding the subscription token in a using keeps the messenger delivering into
            // changes until the test ends.
            using var subscription = host.Resolve<IMvxMessenger>().Subscribe<EpgChangedMessage>(changes.Add);
            await host.Resolve<IMvxNavigationService>().Navigate<EPGGridViewModel, Section>(playlist.Sections.Single(s => s.Name == "Live"));
            var grid = host.Setup.Presenter.Stack.OfType<EPGGridViewModel>().Single();
            // What each load shows, read when it completes, as the view does.
            List<EPGGridProgrammeDecorator> demoOne = null;
            // LoadCompleted fires after each reload; the demo.one row is captured there, as the
            // view reads it.
            grid.LoadCompleted += (sender, e) => demoOne = grid.EPGDecorators.Single(row => row.IndexableName == "demo.one").ProgrammeDecorators;

            await RunJobAsync<IProgrammeUpdaterScheduledJob>(host);

            var programmeQuery = host.Resolve<IProgrammeQuery>();
            var current = await programmeQuery.GetCurrentProgrammeForChannelAsync("demo.one");
            // The current title is the slot of the present UTC hour. At 22:10 UTC, 22 / 3 = 7,
            // which is "Late Show".
            Assert.Equal(DemoOne[DateTime.UtcNow.Hour / 3], current.Title);
            var next = await programmeQuery.GetNextProgrammeForChannelAsync("demo.one");
            Assert.Equal(current.EndDate, next.StartDate);
            // The modulo wraps the last slot to the first. From slot 7 the next is (7 + 1) % 8 =
            // 0, "Morning Show", the next day's first programme.
            Assert.Equal(DemoOne[(DateTime.UtcNow.Hour / 3 + 1) % 8], next.Title);
            Assert.NotNull(await programmeQuery.GetCurrentProgrammeForChannelAsync("demo.news"));

            // The open grid is loaded again: the programmes of the phone's day not yet ended (the
            // guide holds today and tomorrow, UTC, in three-hour slots).
            await AppHost.WaitUntilAsync(() => demoOne?.Count > 0);
            var now = DateTime.UtcNow;
            // Sixteen slots span today and tomorrow in UTC. Kept are the slots not yet ended whose
            // start falls on the local date. In UTC+2 at 10:00 UTC, slots 09:00 through 21:00 UTC
            // are kept (local 11:00 to 23:00), while 00:00 UTC tomorrow is local 02:00 the next
            // day and is dropped.
            var onToday = Enumerable.Range(0, 16).Select(slot => now.Date.AddHours(3 * slot))
                .Where(start => start.AddHours(3) > now && start.ToLocalTime().Date == DateTime.Today);
            Assert.Equal(onToday.Select(start => DemoOne[start.Hour / 3]), demoOne.Select(cell => cell.Programme.Title));
            Assert.DoesNotContain(demoOne, cell => cell.HasPassed);

            // The whole run produces a single message, and it reports Success.
            Assert.True(Assert.Single(changes).Success);
            // The run is recorded as a ProgrammeUpdate background task ending Completed, while the
            // updater itself returns to Idle.
            var task = await host.Resolve<IBackgroundTaskQuery>().GetByBackgroundTaskTypeAsync(BackgroundTaskType.ProgrammeUpdate);
            Assert.Equal(BackgroundTaskState.Completed, task.BackgroundTaskState);
            Assert.Equal(BackgroundTaskState.Idle, host.Resolve<IProgrammeUpdater>().BackgroundTaskState);
        }

        [Fact]
        public async Task CleanupJobRemovesProgrammesEndedADayAgo()
        {
            using var host = await AppHost.StartAsync();
            var now = DateTime.UtcNow;
            await host.Resolve<IProgrammeCommand>().SaveAllAsync(new[]
            {
                new Programme { IndexableName = "demo.one", Title = "Old", StartDate = now.AddHours(-30), EndDate = now.AddHours(-25) },
                new Programme { IndexableName = "demo.one", Title = "Recent", StartDate = now.AddHours(-24), EndDate = now.AddHours(-23) },
            });

            await RunJobAsync<IProgrammeCleanupJob>(host);

            Assert.Equal(new[] { "Recent" }, (await host.Resolve<IProgrammeQuery>().GetAllAsync()).Select(p => p.Title));
        }

        [Fact]
        public async Task UpdaterWaitsThreeHoursAndUpdatesOneSectionWhenAsked()
        {
            using var host = await AppHost.StartAsync();
            var playlist = await StoreGuideChannelsAsync(host);
            var news = playlist.Sections.Single(s => s.Name == "News");
            var changes = new List<EpgChangedMessage>();
            using var subscription = host.Resolve<IMvxMessenger>().Subscribe<EpgChangedMessage>(changes.Add);
            var updater = host.Resolve<IProgrammeUpdater>();
            var programmeQuery = host.Resolve<IProgrammeQuery>();

            // Forcing with a section Id updates only that section's channels: demo.news gets
            // programmes, while demo.one in Live does not.
            await updater.ForceUpdateAsync(news.Id);

            Assert.Equal(news.Id, Assert.Single(changes).SectionId);
            Assert.NotNull(await programmeQuery.GetCurrentProgrammeForChannelAsync("demo.news"));
            Assert.Null(await programmeQuery.GetCurrentProgrammeForChannelAsync("demo.one"));

            // Within three hours of the last update nothing is fetched.
            await updater.ForceUpdateAsync();
            // No second EpgChangedMessage is sent and demo.one is still empty, so even the
            // all-sections call was skipped.
            Assert.Single(changes);
            Assert.Null(await programmeQuery.GetCurrentProgrammeForChannelAsync("demo.one"));
        }

        [Fact]
        public async Task UpdaterThatCannotReachTheBackendKeepsTheGuideAndMarksItsTaskErrored()
        {
            using var host = await AppHost.StartAsync();
            await StoreGuideChannelsAsync(host);
            var now = DateTime.UtcNow;
            // A programme spanning the present gives the failed update something it must leave in
            // place.
            await host.Resolve<IProgrammeCommand>().SaveAllAsync(new[] { new Programme { IndexableName = "demo.one", Title = "Kept", StartDate = now.AddHours(-1), EndDate = now.AddHours(1) } });
            // The REST service is built on first use from the API root setting: no server listens there.
            Settings.Instance.ApiRoot = $"http://127.0.0.1:{AppHost.FreePort()}";

            await host.Resolve<IProgrammeUpdater>().ForceUpdateAsync();

            Assert.Equal("Kept", (await host.Resolve<IProgrammeQuery>().GetCurrentProgrammeForChannelAsync("demo.one")).Title);
            var task = await host.Resolve<IBackgroundTaskQuery>().GetByBackgroundTaskTypeAsync(BackgroundTaskType.ProgrammeUpdate);
            Assert.Equal(BackgroundTaskState.Error, task.BackgroundTaskState);
            // The last update time stays at DateTime.MinValue, so the failed run is not recorded
            // as an update.
            Assert.Equal(DateTime.MinValue, Settings.LastFidasEpgUpdateTime);
        }

        [Fact]
        public async Task CustomEpgRequestIsRefusedWithoutUrlAndSentWhenComplete()
        {
            using var host = await AppHost.StartAsync();
            await host.Resolve<IMvxNavigationService>().Navigate<CustomEpgViewModel>();
            var screen = host.Setup.Presenter.Stack.OfType<CustomEpgViewModel>().Single();
            var dialogs = (UserDialogs)host.Resolve<IUserDialogs>();
            // Clearing the dialogs shown during start-up makes the single-dialog checks count only
            // what Done shows.
            dialogs.Shown.Clear();
            screen.FileType = CustomEpgFileType.Xmltv;
            screen.RefreshRate = CustomEpgRefreshRate.Daily;

            // DoneCommand is cast to MvxAsyncCommand so the test can await the whole handler.
            await ((MvxAsyncCommand)screen.DoneCommand).ExecuteAsync();

            // With no Url the screen shows one dialog naming an invalid url and stays on the
            // stack.
            Assert.Contains("is not a valid url", Assert.Single(dialogs.Shown));
            Assert.Contains(screen, host.Setup.Presenter.Stack);

            screen.Url = "http://guides.test/guide.xml.gz";
            screen.IsCompressed = true;
            // With Url set, the second run adds no dialog, closes the screen and sends the
            // request.
            await ((MvxAsyncCommand)screen.DoneCommand).ExecuteAsync();

            Assert.Single(dialogs.Shown);
            Assert.DoesNotContain(screen, host.Setup.Presenter.Stack);
            // The last CustomEpgs entry in the backend store is the one this run sent;
            // IsCompressed is compared as bool?.
            var sent = (await AppHost.BackendStoreAsync()).CustomEpgs.Last();
            Assert.Equal(("http://guides.test/guide.xml.gz", CustomEpgFileType.Xmltv, CustomEpgRefreshRate.Daily, (bool?)true), (sent.Url, sent.FileType, sent.RefreshRate, sent.IsCompressed));
        }
    }
}
