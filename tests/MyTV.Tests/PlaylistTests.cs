/*
 * Drives the playlist flows through their view models against an AppHost: adding by URL, share
 * code, country list or account, and editing, reloading, sharing and deleting. Assertions read
 * what IPlaylistQuery stores, the PlaylistCompletedMessage published through the messenger, and
 * the toasts recorded on UserDialogs. ShowAsync and NextCompletedAsync turn the presenter's Shown
 * event and a messenger subscription into tasks bounded by Wait. They must be called before the
 * action that triggers them. Dialog choices are queued on UserDialogs.Answers before the command
 * that asks. Two tests cover job scheduling with small IQueuedTaskProcessor and IJob classes.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Messages;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Xunit;

namespace MyTV.Tests
{
    /// <summary>
    /// Adding, editing and reloading playlists through the screens' view models, over the backend
    /// stand-in.
    /// </summary>
    public class PlaylistTests
    {
        /// <summary>
        /// Every awaited screen, message and result is bounded by 20 seconds, so an event that
        /// never comes fails the test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        /// <summary>
        /// The demo playlist's address is the mapping's base URL followed by its demo path. Tests
        /// use it both to add the playlist and to compare the stored M3UUrl.
        /// </summary>
        private static async Task<string> DemoUrlAsync(AppHost host)
        {
            var mapping = host.Resolve<IMyTVServiceMapping>();
            return mapping.BaseUrl + mapping.DemoChannelsUrl;
        }

        /// <summary>
        /// Navigates as the playlists screen does and hands back the shown view model with the
        /// result it will close with.
        /// </summary>
        private static async Task<(TViewModel ViewModel, Task<Playlist> Result)> ShowAsync<TViewModel>(AppHost host, Func<IMvxNavigationService, Task<Playlist>> navigate)
            where TViewModel : class, IMvxViewModel
        {
            // RunContinuationsAsynchronously keeps the awaiting test from continuing inside the
            // presenter's Shown handler.
            var shown = new TaskCompletionSource<TViewModel>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Screens of other types are ignored, and TrySetResult ignores any later show of the
            // same type.
            EventHandler<IMvxViewModel> onShown = (s, vm) => { if (vm is TViewModel typed) shown.TrySetResult(typed); };
            // The handler is attached before navigating, because the Shown event is raised during
            // the navigation call.
            host.Setup.Presenter.Shown += onShown;
            // The navigation task is deliberately not awaited: it completes only when the screen
            // closes with a Playlist, and it is handed back as Result.
            var result = navigate(host.Resolve<IMvxNavigationService>());
            var viewModel = await shown.Task.WaitAsync(Wait);
            // Detaching the handler keeps later screens from reaching this finished source.
            host.Setup.Presenter.Shown -= onShown;
            return (viewModel, result);
        }

        /// <summary>
        /// The next playlist completed message.
        /// </summary>
        private static Task<PlaylistCompletedMessage> NextCompletedAsync(AppHost host)
        {
            var completed = new TaskCompletionSource<PlaylistCompletedMessage>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The token starts as null so the lambda can capture it. The ?. covers a message that
            // arrives before Subscribe has returned the token.
            MvxSubscriptionToken token = null;
            token = host.Resolve<IMvxMessenger>().Subscribe<PlaylistCompletedMessage>(m => { completed.TrySetResult(m); token?.Dispose(); });
            // Only messages published after this call are seen, so callers subscribe before
            // running the command that publishes.
            return completed.Task.WaitAsync(Wait);
        }

        private static string Text(AppHost host, string name) => host.Resolve<IMvxTextProvider>().GetText(name);

        /// <summary>
        /// The cast exposes the Shown list of toast texts. LastOrDefault gives null when nothing
        /// has been shown.
        /// </summary>
        private static string LastToast() => ((UserDialogs)UserDialogs.Instance).Shown.LastOrDefault();

        /// <summary>
        /// The picon address a live channel's row shows.
        /// </summary>
        private static string PiconUrl(AppHost host, Channel channel)
        {
            // The row decorator is built the way the live list builds it, so the URL read here is
            // the one a row would display.
            var row = host.Setup.IoCProvider.IoCConstruct<LiveChannelDecorator>();
            row.Channel = channel;
            return row.ChannelPiconUrl;
        }

        private static async Task<Playlist> AddByUrlAsync(AppHost host, string name, string url)
        {
            // Opens the URL screen, adds the playlist, and returns the playlist reloaded from the
            // store once the screen closes and a successful completion message has arrived.
            var (viewModel, result) = await ShowAsync<AddPlaylistUrlViewModel>(host, n => n.Navigate<AddPlaylistUrlViewModel, Playlist>());
            // The test subscribes before AddCommand runs, so the completion message cannot be
            // missed.
            var completed = NextCompletedAsync(host);
            viewModel.Name = name;
            viewModel.Url = url;
            viewModel.AddCommand.Execute();
            var playlist = await result.WaitAsync(Wait);
            Assert.True((await completed).Success);
            // recursive: true loads the sections and their channels together with the playlist.
            return await host.Resolve<IPlaylistQuery>().GetSingleAsync(playlist.Id.Value, recursive: true);
        }

        [Fact]
        public async Task PlaylistAddedByUrlIsStoredWithItsSectionsAndChannels()
        {
            using var host = await AppHost.StartAsync();

            var stored = await AddByUrlAsync(host, "Demo", await DemoUrlAsync(host));

            Assert.Equal(("Demo", await DemoUrlAsync(host)), (stored.Name, stored.M3UUrl));
            // The demo playlist yields four sections in this order.
            Assert.Equal(new[] { "Live", "News", "Movies", "Series" }, stored.Sections.Select(s => s.Name));
            Assert.Equal(new[] { "Demo One", "Demo Two" }, stored.Sections[0].Channels.Select(c => c.Name));
            // The Series section holds one channel, carrying season and episode numbers.
            var episode = stored.Sections[3].Channels.Single();
            Assert.Equal((1, 1), (episode.Season, episode.Episode));
            // The first channel of each section shows how the section kind maps to a ChannelType.
            Assert.Equal(new ChannelType?[] { ChannelType.Live, ChannelType.Live, ChannelType.Vod, ChannelType.TvSerie },
                new[] { 0, 1, 2, 3 }.Select(i => stored.Sections[i].Channels.First().ChannelType));
            // Five channels: two in Live, one in Series, and so one each in News and Movies, since
            // each of those has a first channel.
            Assert.Equal(5, await host.Resolve<IPlaylistQuery>().NumberOfChannelsAsync(stored.Id.Value));
            // A successful add closes the URL screen.
            Assert.False(host.Setup.Presenter.Stack.OfType<AddPlaylistUrlViewModel>().Any());

            // A channel's picon is the logo its playlist gave it, handed on by the backend.
            using var http = new HttpClient();
            var logo = await http.GetByteArrayAsync(host.Resolve<IMyTVServiceMapping>().BaseUrl + "/posters/channel.png");
            // The picon URL must serve the same bytes as the logo the backend publishes.
            Assert.Equal(logo, await http.GetByteArrayAsync(PiconUrl(host, stored.Sections[0].Channels[0])));
        }

        [Fact]
        public async Task OneDoneTapImportsThePlaylistOnce()
        {
            using var host = await AppHost.StartAsync();
            var (viewModel, result) = await ShowAsync<AddPlaylistUrlViewModel>(host, n => n.Navigate<AddPlaylistUrlViewModel, Playlist>());
            viewModel.Name = "Demo";
            viewModel.Url = await DemoUrlAsync(host);
            // The toast count is taken before Done, so any toast raised by a second import would
            // show up as a difference.
            var toasts = ((UserDialogs)UserDialogs.Instance).Shown.Count;

            // The view runs Done through its binding and its Clicked handler alike.
            viewModel.AddCommand.Execute();
            viewModel.AddCommand.Execute();
            await result.WaitAsync(Wait);
            // The half second gives a second import time to be stored, if one had started.
            await Task.Delay(500);

            // Exactly one playlist is stored, and no extra toast was shown.
            Assert.Equal(1, await host.Resolve<IPlaylistQuery>().NumberOfPlaylistsAsync());
            Assert.Equal(toasts, ((UserDialogs)UserDialogs.Instance).Shown.Count);
        }

        [Fact]
        public async Task AddByUrlRefusesAnEmptyFieldAFileAndAPlaylistThatCannotBeDownloaded()
        {
            using var host = await AppHost.StartAsync();
            var (viewModel, result) = await ShowAsync<AddPlaylistUrlViewModel>(host, n => n.Navigate<AddPlaylistUrlViewModel, Playlist>());

            // With the name left empty, the name check fails first, even though the URL is valid.
            viewModel.Url = await DemoUrlAsync(host);
            viewModel.AddCommand.Execute();
            Assert.Equal(Text(host, "error_playlist_name_empty"), LastToast());

            viewModel.Name = "Demo";
            // A URL of only whitespace is refused as an invalid URL.
            viewModel.Url = " ";
            viewModel.AddCommand.Execute();
            Assert.Equal(Text(host, "error_playlist_url"), LastToast());

            // A file: URL has its own error.
            viewModel.Url = "file:///tmp/list.m3u";
            viewModel.AddCommand.Execute();
            Assert.Equal(Text(host, "error_playlist_url_is_file"), LastToast());

            // Nothing listens on a fresh free port, so the download fails.
            viewModel.Url = $"http://127.0.0.1:{AppHost.FreePort()}/list.m3u";
            // This check is asynchronous, so the command is awaited before the toast is read.
            await ((MvvmCross.Commands.MvxAsyncCommand)viewModel.AddCommand).ExecuteAsync();
            await Task.Delay(500);
            Assert.Equal(Text(host, "error_playlist_not_valid"), LastToast());

            // After every refusal the screen stays open, its result stays pending, and nothing is
            // stored.
            Assert.False(result.IsCompleted);
            Assert.Contains(viewModel, host.Setup.Presenter.Stack);
            Assert.Equal(0, await host.Resolve<IPlaylistQuery>().NumberOfPlaylistsAsync());
        }

        [Fact]
        public async Task EditedUrlReplacesThePlaylistsContent()
        {
            using var host = await AppHost.StartAsync();
            var stored = await AddByUrlAsync(host, "Demo", await DemoUrlAsync(host));
            // The country list comes from the backend, and the German entry provides the new URL.
            var entries = await host.Resolve<IMyTVRestService>().GetFreeIptvEntriesAsync();
            var german = entries.Result.Single(e => e.Country == "DE");

            // The edit screen opens pre-filled with the stored name and URL.
            var (viewModel, result) = await ShowAsync<EditPlaylistUrlViewModel>(host, n => n.Navigate<EditPlaylistUrlViewModel, Playlist, Playlist>(stored));
            Assert.Equal(("Demo", await DemoUrlAsync(host)), (viewModel.Name, viewModel.Url));
            var completed = NextCompletedAsync(host);
            viewModel.Name = "German news";
            viewModel.Url = german.Url;
            viewModel.EditCommand.Execute();
            await result.WaitAsync(Wait);
            Assert.True((await completed).Success);

            var edited = (await host.Resolve<IPlaylistQuery>().GetAllAsync(recursive: true)).Single();
            // Editing keeps the playlist's Id but replaces its name and URL.
            Assert.Equal((stored.Id, "German news", german.Url), (edited.Id, edited.Name, edited.M3UUrl));
            // The demo's "Live" section is gone, which shows that the content was replaced rather
            // than merged.
            Assert.DoesNotContain(edited.Sections, s => s.Name == "Live");
            // Processing state returns to None after the reload.
            Assert.Equal(PlaylistProcessingState.None, edited.PlaylistProcessingState);
        }

        [Fact]
        public async Task SharedPlaylistIsAddedByCodeAndPasswordAndAWrongPasswordRefused()
        {
            using var host = await AppHost.StartAsync();
            // The demo playlist is shared under a password, and ticket.Result is its share code.
            var ticket = await host.Resolve<IMyTVRestService>().SharePlaylistAsync(new Uri(await DemoUrlAsync(host)), "s3cret");

            var (viewModel, result) = await ShowAsync<AddPlaylistCodeViewModel>(host, n => n.Navigate<AddPlaylistCodeViewModel, Playlist>());
            viewModel.Code = ticket.Result;
            // A password this short is refused before any request is made, with a toast.
            viewModel.Pwd = "s3c";
            viewModel.EditCommand.Execute();
            Assert.Equal(Text(host, "error_playlist_pwd_empty_or_too_short"), LastToast());

            var refused = NextCompletedAsync(host);
            viewModel.Pwd = "guess";
            // A wrong password publishes an unsuccessful completion, and the screen stays open
            // with nothing stored.
            await ((MvvmCross.Commands.MvxAsyncCommand)viewModel.EditCommand).ExecuteAsync();
            Assert.False((await refused).Success);
            Assert.False(result.IsCompleted);
            Assert.Equal(0, await host.Resolve<IPlaylistQuery>().NumberOfPlaylistsAsync());

            var completed = NextCompletedAsync(host);
            viewModel.Name = "Shared news";
            viewModel.Pwd = "s3cret";
            viewModel.EditCommand.Execute();
            var playlist = await result.WaitAsync(Wait);
            var message = await completed;
            Assert.True(message.Success);
            // The completion message carries the share code as TicketId, and the stored playlist
            // can then be found by that code.
            Assert.Equal(ticket.Result, message.TicketId);
            var stored = await host.Resolve<IPlaylistQuery>().GetByTicketIdAsync(ticket.Result, recursive: true);
            Assert.Equal((playlist.Id, "Shared news"), (stored.Id, stored.Name));
            Assert.Equal(new[] { "Live", "News", "Movies", "Series" }, stored.Sections.Select(s => s.Name));
        }

        [Fact]
        public async Task FreeIptvPlaylistIsAddedByCountry()
        {
            using var host = await AppHost.StartAsync();
            var (viewModel, result) = await ShowAsync<AddPlaylistFreeIptvViewModel>(host, n => n.Navigate<AddPlaylistFreeIptvViewModel, Playlist>());

            // The screen lists the backend's countries in this order.
            Assert.Equal(new[] { "DE", "FR", "UK" }, viewModel.AllCountriesAndSubdiv.Select(e => e.Country));
            viewModel.Name = "French news";
            // Picking the second entry, FR, sets CountryName to "France".
            viewModel.SelectedCountryAndSubdiv = viewModel.AllCountriesAndSubdiv[1];
            Assert.Equal("France", viewModel.CountryName);
            var completed = NextCompletedAsync(host);
            viewModel.AddCommand.Execute();
            var playlist = await result.WaitAsync(Wait);
            Assert.True((await completed).Success);

            var stored = await host.Resolve<IPlaylistQuery>().GetSingleAsync(playlist.Id.Value, recursive: true);
            Assert.Equal("French news", stored.Name);
            Assert.Equal("FR Info", stored.Sections.Single().Channels.Single().Name);

            // Its channel has no logo, so no picon.
            using var http = new HttpClient();
            // Without a logo, the picon URL answers 404.
            Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync(PiconUrl(host, stored.Sections.Single().Channels.Single()))).StatusCode);
        }

        [Fact]
        public async Task XtreamCodesPlaylistIsTheAccountsListOnTheServer()
        {
            using var host = await AppHost.StartAsync();
            // A local HttpListener on a free port plays the account server.
            using var server = new HttpListener();
            var port = AppHost.FreePort();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            // ServeOnceAsync is started before the add, so it is already waiting for the one
            // request the add will make.
            var asked = ServeOnceAsync(server, "#EXTM3U\n#EXTINF:-1 tvg-id=\"x.one\" group-title=\"Sport\",Sport One\nhttp://127.0.0.1/sport1.ts\n");

            var (viewModel, result) = await ShowAsync<AddPlaylistXtreamCodesViewModel>(host, n => n.Navigate<AddPlaylistXtreamCodesViewModel, Playlist>());
            viewModel.Name = "Xtream";
            viewModel.BaseUrlTextString = $"http://127.0.0.1:{port}";
            // With username and password still empty, the add is refused with the URL error.
            viewModel.AddPlaylistXtreamCodes.Execute();
            Assert.Equal(Text(host, "error_playlist_url"), LastToast());

            viewModel.UsernameTextString = "user";
            // The "&" in the password must reach the server percent-encoded as %26, as the
            // asserted query shows.
            viewModel.PasswordTextString = "p&ss";
            var completed = NextCompletedAsync(host);
            viewModel.AddPlaylistXtreamCodes.Execute();
            var playlist = await result.WaitAsync(Wait);
            Assert.True((await completed).Success);

            // The awaited RawUrl is the path and query the app requested.
            Assert.Equal("/get.php?username=user&password=p%26ss&type=m3u_plus&output=ts", await asked);
            var stored = await host.Resolve<IPlaylistQuery>().GetSingleAsync(playlist.Id.Value, recursive: true);
            Assert.Equal(("Sport", "Sport One"), (stored.Sections.Single().Name, stored.Sections.Single().Channels.Single().Name));
        }

        [Fact]
        public async Task PlaylistsScreensAddCommandOpensTheScreenOfTheKindChosen()
        {
            using var host = await AppHost.StartAsync();
            var grid = await host.WaitForScreenAsync<PlaylistsViewModel>();
            // Each queued answer is taken as the choice in the next dialog that asks.
            var answers = ((UserDialogs)UserDialogs.Instance).Answers;

            // Queues the menu choice, runs the add command, waits for the screen, closes it, and
            // waits until it has left the stack so that the next round starts from the grid.
            async Task OpensAsync<TViewModel>(string kind) where TViewModel : ICloseable
            {
                answers.Enqueue(Text(host, kind));
                grid.AddPlaylistCommand.Execute();
                var screen = await host.WaitForScreenAsync<TViewModel>();
                screen.CloseCommand.Execute();
                await AppHost.WaitUntilAsync(() => !host.Setup.Presenter.Stack.OfType<TViewModel>().Any());
            }

            await OpensAsync<AddPlaylistUrlViewModel>("add_playlist_from_url");
            await OpensAsync<AddPlaylistCodeViewModel>("add_playlist_from_code");
            await OpensAsync<AddPlaylistFreeIptvViewModel>("add_playlist_from_freeiptv");
            await OpensAsync<AddPlaylistXtreamCodesViewModel>("add_playlist_from_xtream_codes");
            // With no answer queued, the command pushes no add screen and the grid stays on top.
            await grid.AddPlaylistCommand.ExecuteAsync();
            Assert.IsType<PlaylistsViewModel>(host.Setup.Presenter.Stack.Last());
        }

        [Fact]
        public async Task PlaylistsMoreCommandEditsSetsReloadingSharesReloadsAndDeletesAPlaylist()
        {
            using var host = await AppHost.StartAsync();
            await AddByUrlAsync(host, "Demo", await DemoUrlAsync(host));
            var grid = await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators?.Count == 1);
            var answers = ((UserDialogs)UserDialogs.Instance).Answers;
            // Queues the given answers, opens the row's menu for the first playlist, and waits for
            // the screen that the choice opens.
            async Task<TViewModel> MoreAsync<TViewModel>(params string[] answered)
            {
                foreach (var answer in answered)
                    answers.Enqueue(answer);
                grid.MoreRowCommand.Execute(grid.Decorators[0]);
                return await host.WaitForScreenAsync<TViewModel>();
            }

            var edit = await MoreAsync<EditPlaylistUrlViewModel>(Text(host, "edit_playlist"));
            Assert.Equal("Demo", edit.Name);
            edit.CloseCommand.Execute();
            var reloading = await MoreAsync<PlaylistAutoReloadingSettingsViewModel>(Text(host, "auto_reloading"));
            Assert.Equal("Demo", reloading.Name);
            reloading.CloseCommand.Execute();

            var reloaded = NextCompletedAsync(host);
            answers.Enqueue(Text(host, "reload"));
            // The reload is awaited so that the completion is published before the test reads it.
            await grid.MoreRowCommand.ExecuteAsync(grid.Decorators[0]);
            Assert.True((await reloaded).Success);

            // The grid ends on the reloaded playlist and its count. Shared under a password, then
            // deleted, its code adds it again from the add command.
            var demo = (await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators.SingleOrDefault()?.NumberOfChannels == 5)).Decorators[0];
            // Sharing asks three times: the menu choice, a confirmation and the password.
            answers.Enqueue(Text(host, "playlist_share"));
            answers.Enqueue(Text(host, "ok"));
            answers.Enqueue("s3cret");
            await grid.MoreRowCommand.ExecuteAsync(demo);
            // The toast text starts with the share label followed by two more characters, and the
            // rest is the share code.
            var code = LastToast().Substring(Text(host, "playlist_share").Length + 2);
            answers.Enqueue(Text(host, "delete"));
            await grid.MoreRowCommand.ExecuteAsync(demo);
            // Deleting from the menu leaves no playlist stored.
            Assert.Equal(0, await host.Resolve<IPlaylistQuery>().NumberOfPlaylistsAsync());
            answers.Enqueue(Text(host, "add_playlist_from_code"));
            grid.AddPlaylistCommand.Execute();
            var add = await host.WaitForScreenAsync<AddPlaylistCodeViewModel>();
            (add.Code, add.Pwd) = (code, "s3cret");
            add.EditCommand.Execute();
            // The code screen adds the deleted playlist again, and the grid shows a row with the
            // same TicketId.
            await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators.SingleOrDefault()?.Playlist.TicketId == code);
        }

        [Fact]
        public async Task ScheduledReloaderQueuesThePlaylistsDueForReloading()
        {
            using var host = await AppHost.StartAsync();
            var stored = await AddByUrlAsync(host, "Demo", await DemoUrlAsync(host));
            var playlistCommand = host.Resolve<IPlaylistCommand>();
            // A weekly playlist retrieved a day ago is not due yet.
            await playlistCommand.SaveAsync(new Playlist { Name = "Weekly, a day old", M3UUrl = "http://127.0.0.1/weekly.m3u", UpdateFrequency = UpdateFrequency.Weekly, LastRetrieveDate = DateTime.UtcNow.AddDays(-1) });
            // This playlist has no UpdateFrequency set, so despite its age it must not be queued.
            await playlistCommand.SaveAsync(new Playlist { Name = "Never reloaded", M3UUrl = "http://127.0.0.1/never.m3u", LastRetrieveDate = DateTime.UtcNow.AddYears(-1) });
            // A monthly playlist retrieved two months ago is due, and the test expects it to be
            // the only one queued.
            var monthly = await playlistCommand.SaveAsync(new Playlist { Name = "Monthly, two months old", M3UUrl = "http://127.0.0.1/monthly.m3u", UpdateFrequency = UpdateFrequency.Monthly, LastRetrieveDate = DateTime.UtcNow.AddMonths(-2) });
            // The demo playlist becomes daily, but it was just retrieved, so it is not due.
            await playlistCommand.UpdatePlaylistUpdateFrequencyAsync(stored.Id.Value, UpdateFrequency.Daily);
            // The recording queue replaces the processor, so jobs are captured instead of run.
            var queue = new RecordingQueue();
            host.Setup.IoCProvider.RegisterSingleton<MelviTra.Contracts.Core.QueuedTaskProcessor.IQueuedTaskProcessor>(queue);

            var job = host.Resolve<MelviTra.Contracts.Core.JobManager.IJobResolver>().Get(typeof(IPlaylistReloaderScheduledJob).FullName);
            Assert.True(await job.RunAsync());

            // Each queued reload job's Identifier ends with the playlist Id after its last "/".
            // Only the monthly playlist's Id is expected.
            Assert.Equal(new[] { monthly.Id }, queue.Jobs.OfType<MyTV.Core.Jobs.PlaylistReloaderInProcessJob>().Select(j => j.Identifier).Select(i => (Guid?)Guid.Parse(i.Split('/').Last())));
            // The scheduled job is enqueued again as the last job.
            Assert.Same(job, queue.Jobs.Last());
            // Cleared is true only if the pending tasks were cleared before any job was enqueued.
            Assert.True(queue.Cleared);
        }

        [Fact]
        public async Task QueuedJobRunsFromItsBeginDateOnceAndNotWhenCleared()
        {
            using var host = await AppHost.StartAsync();
            var queue = host.Resolve<MelviTra.Contracts.Core.QueuedTaskProcessor.IQueuedTaskProcessor>();
            var runs = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var started = DateTime.UtcNow;

            // Job "a" may begin 700 ms from now.
            await queue.EnqueueAsync(new CountingJob("a", started.AddMilliseconds(700), runs), true);
            // Because ignoreIfQueued is true, this second "a" is dropped while the first is still
            // queued.
            await queue.EnqueueAsync(new CountingJob("a", null, runs), true);
            // Job "b" is not due for 30 seconds, so the clear below removes it before it can run.
            await queue.EnqueueAsync(new CountingJob("b", started.AddSeconds(30), runs), true);
            // 1.8 seconds is past the 700 ms begin date of "a", so "a" has run once by now.
            await Task.Delay(1800);
            await queue.ClearPendingTasksAsync();
            // Job "c" has no begin date and runs right away, which shows the queue still works
            // after a clear.
            await queue.EnqueueAsync(new CountingJob("c", null, runs), true);
            await Task.Delay(1200);

            // "a" ran once, "b" was cleared, and "c" ran, giving this order.
            Assert.Equal(new[] { "a", "c" }, runs);
        }

        /// <summary>
        /// Records enqueued jobs and whether clearing happened while the list was still empty,
        /// without running anything.
        /// </summary>
        private sealed class RecordingQueue : MelviTra.Contracts.Core.QueuedTaskProcessor.IQueuedTaskProcessor
        {
            public System.Collections.Generic.List<MelviTra.Contracts.Core.JobManager.IJob> Jobs { get; } = new System.Collections.Generic.List<MelviTra.Contracts.Core.JobManager.IJob>();
            public bool Cleared { get; private set; }
            /// <summary>
            /// Synchronous enqueuing is not expected by the scheduled job under test, so it throws.
            /// </summary>
            public void Enqueue(MelviTra.ServiceModel.Core.QueueJob queueJob, CancellationToken token = default) => throw new NotSupportedException();
            public Task EnqueueAsync(MelviTra.Contracts.Core.JobManager.IJob job, bool ignoreIfQueued, CancellationToken token = default) { this.Jobs.Add(job); return Task.CompletedTask; }
            /// <summary>
            /// Cleared becomes true only when no job has been enqueued yet.
            /// </summary>
            public Task ClearPendingTasksAsync(CancellationToken token = default) { this.Cleared = this.Jobs.Count == 0; return Task.CompletedTask; }
        }

        /// <summary>
        /// A job that adds its Identifier to the shared queue on each run, so the test can read
        /// back which jobs ran and in what order.
        /// </summary>
        private sealed class CountingJob : MelviTra.Contracts.Core.JobManager.IJob
        {
            private readonly System.Collections.Concurrent.ConcurrentQueue<string> runs;

            public CountingJob(string identifier, DateTime? earliestBeginDate, System.Collections.Concurrent.ConcurrentQueue<string> runs)
            {
                (this.Identifier, this.EarliestBeginDate, this.runs) = (identifier, earliestBeginDate, runs);
            }

            public string Identifier { get; }
            public int ExecutionOrder => 0;
            public MelviTra.ServiceModel.Core.Enums.JobType JobType => MelviTra.ServiceModel.Core.Enums.JobType.ReccuringInProcess;
            public DateTime? EarliestBeginDate { get; }
            public bool Enabled => true;
            public Task<bool> RunAsync(CancellationToken cancelToken = default) { this.runs.Enqueue(this.Identifier); return Task.FromResult(true); }
        }

        /// <summary>
        /// Answers one request with the given text as an M3U body and returns the request's path
        /// and query.
        /// </summary>
        private static async Task<string> ServeOnceAsync(HttpListener server, string text)
        {
            var context = await server.GetContextAsync();
            var body = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "audio/x-mpegurl";
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
            return context.Request.RawUrl;
        }
    }
}
