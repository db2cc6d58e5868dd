/*
 * Drives the player through its view models against a real player inside the test host: a clip
 * served by a local ClipServer, a local file with a subtitle beside it, and URLs that cannot play.
 * Each test starts its own AppHost, resolves IPlayerManager and navigates to a player screen with
 * a Uri. It then waits on state that the player reaches asynchronously. Since the host has no real
 * views, AttachAsView forwards the player's events to the mini player view model, as a view would.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Player;
using MelviTra.Player.Core.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xunit;
using static MyTV.Tests.AppHost;
using static MyTV.Tests.ClipServer;

namespace MyTV.Tests
{
    public class PlayerTests
    {
        [Fact]
        public async Task ClipFromLocalServerPlaysPausesResumesSeeksAndStops()
        {
            using var host = await AppHost.StartAsync();
            using var server = new ClipServer(Wav(200));
            var player = host.Resolve<IPlayerManager>();
            // Every screen the presenter shows gets the player's events wired in, so the mini
            // player learns of length, time, play, pause and stop.
            host.Setup.Presenter.Shown += (sender, viewModel) => AttachAsView(player, (MiniPlayerViewModel)viewModel);

            await host.Resolve<IMvxNavigationService>().Navigate<MiniPlayerViewModel, Uri>(server.Uri);
            // Navigation pushes onto the presenter's stack, so its last entry is the screen just
            // opened.
            var mini = (MiniPlayerViewModel)host.Setup.Presenter.Stack.Last();
            // The test expects the length of this clip to be reported as 200000.
            await WaitUntilAsync(() => mini.IsPlaying && mini.Length == 200000);

            // Fullscreen takes over what the mini player plays, without starting it again.
            await ((MvxAsyncCommand)mini.FullscreenCommand).ExecuteAsync();
            // Assert.IsType both checks the type and returns the view model as
            // FullscreenPlayerViewModel for the steps below.
            var fullscreen = Assert.IsType<FullscreenPlayerViewModel>(host.Setup.Presenter.Stack.Last());
            Assert.Equal(server.Uri, fullscreen.MediaUri);
            Assert.Equal(server.Uri, player.CurrentMediaUri);
            await WaitUntilAsync(() => fullscreen.Time > 0);

            fullscreen.PlayPauseCommand.Execute();
            await WaitUntilAsync(() => player.IsPaused && !fullscreen.IsPlaying);
            fullscreen.PlayPauseCommand.Execute();
            await WaitUntilAsync(() => !player.IsPaused && fullscreen.IsPlaying);

            fullscreen.SkipForwardCommand.Execute();
            // From near the start, one skip forward is expected to move the time to at least
            // 120000, and one skip backward then to bring it back below 60000.
            await WaitUntilAsync(() => fullscreen.Time >= 120000);
            fullscreen.SkipBackwardCommand.Execute();
            await WaitUntilAsync(() => fullscreen.Time < 60000);

            // The first cycle applies Fill (LibVLC's default), the next 16:9.
            fullscreen.AspectRatioCommand.Execute();
            Assert.Null(player.AspectRatio);
            fullscreen.AspectRatioCommand.Execute();
            Assert.Equal("16:9", player.AspectRatio);

            fullscreen.StopCommand.Execute();
            // A single stop is expected to reach both screens, because each of them listens to the
            // same player.
            await WaitUntilAsync(() => player.IsStopped && !fullscreen.IsPlaying && !mini.IsPlaying);

            // Play after a stop plays the media again.
            fullscreen.PlayPauseCommand.Execute();
            await WaitUntilAsync(() => player.IsPlaying && fullscreen.IsPlaying);
            fullscreen.StopCommand.Execute();
            await WaitUntilAsync(() => player.IsStopped);

            await ((MvxAsyncCommand)fullscreen.CloseCommand).ExecuteAsync();
            // Closing removes the fullscreen screen from the presenter's stack.
            Assert.DoesNotContain(fullscreen, host.Setup.Presenter.Stack);
        }

        [Fact]
        public async Task AudioAndSubtitleTracksAreListedAndChosen()
        {
            using var host = await AppHost.StartAsync();
            var folder = host.Setup.DataFolder;
            // The .srt is written next to the clip with the same base name, so the player can pick
            // it up as a subtitle track of clip.wav.
            File.WriteAllBytes(Path.Combine(folder, "clip.wav"), Wav(30));
            File.WriteAllText(Path.Combine(folder, "clip.srt"), "1\n00:00:00,000 --> 00:00:30,000\nHello\n\n");
            var player = host.Resolve<IPlayerManager>();
            // Before any media is loaded no track is current, and reading one does not throw.
            Assert.Null(player.CurrentAudioTrack.Name);
            Assert.Null(player.CurrentSubtitleTrack.Name);

            await host.Resolve<IMvxNavigationService>().Navigate<FullscreenPlayerViewModel, Uri>(new Uri(Path.Combine(folder, "clip.wav")));
            var fullscreen = (FullscreenPlayerViewModel)host.Setup.Presenter.Stack.Last();
            // Two subtitle entries are expected: the -1 entry and the track from clip.srt.
            await WaitUntilAsync(() => player.IsPlaying && player.Subtitles.Count == 2);

            fullscreen.AudioTracksCommand.Execute();
            fullscreen.SubtitleCommand.Execute();
            // The commands fill the lists the view shows. Each list starts with an entry of id -1,
            // and the subtitle from the file gets id 1 and is current on its own.
            Assert.Equal(new[] { -1, 0 }, fullscreen.AudioTracks.Select(t => t.Id));
            Assert.Equal(new[] { -1, 1 }, fullscreen.SubtitleTracks.Select(t => t.Id));
            Assert.Equal(1, player.CurrentSubtitleTrack.Id);

            fullscreen.SelectSubtitleCommand.Execute(fullscreen.SubtitleTracks[0]);
            // Choosing the -1 entry makes -1 the current track id, for subtitles here and for
            // audio below.
            await WaitUntilAsync(() => player.CurrentSubtitleTrack.Id == -1);
            fullscreen.SelectAudioTrackCommand.Execute(fullscreen.AudioTracks[0]);
            await WaitUntilAsync(() => player.CurrentAudioTrack.Id == -1);

            fullscreen.StopCommand.Execute();
            await WaitUntilAsync(() => player.IsStopped);
        }

        [Fact]
        public async Task UrlsThatCannotPlayReportTheirError()
        {
            using var host = await AppHost.StartAsync();
            using var server = new ClipServer(Wav(1));
            var player = host.Resolve<IPlayerManager>();
            var navigation = host.Resolve<IMvxNavigationService>();
            var played = false;
            // The flag lets the last assert prove that no Playing event ever fired during this
            // test.
            player.Playing += (sender, e) => played = true;

            // A scheme the player does not open is refused at once, and no player screen shows.
            var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => navigation.Navigate<MiniPlayerViewModel, Uri>(new Uri("ftp://127.0.0.1/clip.wav")));
            Assert.Equal("UnsupportedScheme", refused.Message);
            // The refused navigation must not leave a mini player on the stack.
            Assert.DoesNotContain(host.Setup.Presenter.Stack, viewModel => viewModel is MiniPlayerViewModel);

            // A URL the server does not have stops the player without its ever playing.
            var stopped = new TaskCompletionSource<Uri>();
            // The handler is attached before navigating, so an early stop is not missed.
            // TrySetResult keeps any later Stopped event from throwing.
            player.Stopped += (sender, e) => stopped.TrySetResult(e.Uri);
            // The relative Uri is resolved against the server's address, so it points at a path
            // the server does not serve.
            var missing = new Uri(server.Uri, "missing.wav");
            await navigation.Navigate<MiniPlayerViewModel, Uri>(missing);
            // WaitAsync bounds the wait to 20 seconds, so a player that never stops fails the test
            // with a TimeoutException rather than hanging it.
            Assert.Equal(missing, await stopped.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            Assert.True(player.IsStopped);
            Assert.False(played);
        }

        /// <summary>
        /// Hands the player's events to the view model, as MelviTra's BasePlayerView does.
        /// </summary>
        private static void AttachAsView(IPlayerManager player, MiniPlayerViewModel viewModel)
        {
            // Each event goes to the matching received command, with only the one value from the
            // event arguments that this command needs.
            player.LengthChanged += (sender, e) => viewModel.LengthReceivedCommand.Execute(e.Length);
            player.TimeChanged += (sender, e) => viewModel.PlayerTimeReceivedCommand.Execute(e.Time);
            player.Playing += (sender, e) => viewModel.PlayerPlayingReceivedCommand.Execute(e.Uri);
            player.Paused += (sender, e) => viewModel.PlayerPausedReceivedCommand.Execute(e.Uri);
            player.Stopped += (sender, e) => viewModel.PlayerStopReceivedCommand.Execute(e.Uri);
        }
    }
}
