/*
 * Runs the app's player screens end to end against a clip that ClipServer serves over HTTP. Each
 * test starts an AppHost, stores a playlist with StoreChannelsAsync, and then drives navigation,
 * messenger messages and commands. Because playback is asynchronous, the tests poll IPlayerManager
 * and the stored recents through WaitUntilAsync instead of asserting at once. Assertions check the
 * presenter's stack, the player's state and position, and what the app stores. Every test stops
 * the player and waits until it reports stopped before the host is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Player;
using MelviTra.Player.Core.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Decorators;
using MyTV.Core.Extensions;
using MyTV.Core.Models;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Xunit;
using static MyTV.Tests.AppHost;
using static MyTV.Tests.ClipServer;

namespace MyTV.Tests
{
    /// <summary>
    /// The app's player screens as the live sections open them: live channels of a stored playlist
    /// whose URLs point at a clip served on 127.0.0.1.
    /// </summary>
    public class PlayerScreenTests
    {
        /// <summary>
        /// Stores a playlist with a live section of two channels on the clip, and returns the
        /// channels' decorators as the live sections hand them on.
        /// </summary>
        private static async Task<(Playlist Playlist, LiveChannelDecorator[] Channels)> StoreChannelsAsync(AppHost host, ClipServer server)
        {
            // Both channels play the same clip and differ only in the query string, so the
            // player's CurrentMediaUri shows which channel is playing.
            var (one, two) = (NewChannel("One", ChannelType.Live, 0), NewChannel("Two", ChannelType.Live, 1));
            (one.Url, two.Url) = (server.Uri + "?one", server.Uri + "?two");
            // The stored playlist holds exactly one live section, and the Single() below relies on
            // that.
            var playlist = await host.StorePlaylistAsync("Home", NewSection("News", 0, one, two));
            // The section is read back from the store so that it carries its stored Id, which the
            // channel query and the decorators need.
            var section = (await host.Resolve<ISectionQuery>().GetAllAsync(ChannelType.Live, playlistId: playlist.Id)).Single();
            // Channels are also read back from the store, because the decorators and the recents
            // work with stored channels.
            var channels = await host.Resolve<IChannelQuery>().GetLivesInSectionAsync(section.Id.Value);
            // Sorting by Order makes the array positions match the channels' order in the section,
            // so channels[0] and channels[1] are the same in every run.
            return (playlist, channels.OrderBy(c => c.Order).Select(channel =>
            {
                // IoCConstruct builds the decorator with its dependencies injected. Channel and
                // Section are set afterwards, as assignments after construction.
                var decorator = host.Setup.IoCProvider.IoCConstruct<LiveChannelDecorator>();
                decorator.Channel = channel;
                decorator.Section = section;
                return decorator;
            }).ToArray());
        }

        /// <summary>
        /// Plays the first channel fullscreen, zaps to the second through the messenger, and then
        /// checks that a closed screen no longer listens.
        /// </summary>
        [Fact]
        public async Task LiveChannelPlaysFullscreenWritesItsRecentAndZapsToTheNext()
        {
            using var host = await AppHost.StartAsync();
            using var server = new ClipServer(Wav(200));
            var (playlist, channels) = await StoreChannelsAsync(host, server);
            var player = host.Resolve<IPlayerManager>();
            var recents = host.Resolve<IRecentQuery>();
            // The programme started 5 minutes ago and ends 26 minutes from now. When the screen
            // reads it, a little under 26 minutes are left, which the test expects to show as "25
            // minutes".
            channels[0].CurrentProgramme = new Programme { Title = "Morning News", StartDate = DateTime.UtcNow.AddMinutes(-5), EndDate = DateTime.UtcNow.AddMinutes(26) };
            // These programmes are stored under IndexableName "two", which the test relies on to
            // match the second channel. Midday covers the present and Sport starts when Midday
            // ends, which gives the current and next titles asserted after zapping.
            await host.Resolve<IProgrammeCommand>().SaveAllAsync(new List<Programme>
            {
                new Programme { IndexableName = "two", Title = "Midday", StartDate = DateTime.UtcNow.AddMinutes(-10), EndDate = DateTime.UtcNow.AddMinutes(20) },
                new Programme { IndexableName = "two", Title = "Sport", StartDate = DateTime.UtcNow.AddMinutes(20), EndDate = DateTime.UtcNow.AddMinutes(50) },
            });

            // The last entry on the presenter's stack is the screen that was just shown.
            await host.Resolve<IMvxNavigationService>().Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(channels[0].ToPlayerInfoDecorator(playlist.Id));
            var fullscreen = Assert.IsType<MyTVFullscreenPlayerViewModel>(host.Setup.Presenter.Stack.Last());
            Assert.True(fullscreen.PlayerInfoDecorator.ShouldShowInfoPanel);
            Assert.Equal("Morning News", fullscreen.PlayerInfoDecorator.CurrentProgrammeTitle);
            Assert.Equal("25 minutes", fullscreen.PlayerInfoDecorator.FinishesIn);

            // Playing puts the channel in the recents, with the position it is watched until.
            await WaitUntilAsync(() => player.IsPlaying && player.CurrentMediaUri == new Uri(channels[0].Channel.Url));
            // The predicate blocks on .Result because WaitUntilAsync takes a synchronous
            // condition. While no recent exists, ?. turns the comparison into false.
            await WaitUntilAsync(() => recents.GetWithChannelAsync(channels[0].Channel).Result?.Position >= TimeSpan.FromSeconds(1));

            // The zapping view's choice plays in the same player, which shows the new channel and its
            // programmes.
            var raised = new List<string>();
            // Property names are recorded so the test can check that the screen raised a change
            // for PlayerInfoDecorator, not just updated it silently.
            fullscreen.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            // Publishing a ZappingMessage is the path the zapping view's choice takes to the open
            // fullscreen screen.
            host.Resolve<IMvxMessenger>().Publish(new ZappingMessage(this, channels[1], channels[1].Section));
            await WaitUntilAsync(() => player.IsPlaying && player.CurrentMediaUri == new Uri(channels[1].Channel.Url));
            Assert.Equal(channels[1].Channel, fullscreen.PlayerInfoDecorator.Channel);
            Assert.Equal(("Midday", "Sport"), (fullscreen.PlayerInfoDecorator.CurrentProgrammeTitle, fullscreen.PlayerInfoDecorator.NextProgrammeTitle));
            Assert.Equal(new Uri(channels[1].Channel.Url), fullscreen.MediaUri);
            Assert.Contains(nameof(fullscreen.PlayerInfoDecorator), raised);
            await WaitUntilAsync(() => recents.GetWithChannelAsync(channels[1].Channel).Result?.Position >= TimeSpan.FromSeconds(1));
            // There is one recent per channel played, so two in all.
            Assert.Equal(2, (await recents.GetAllAsync()).Count());

            // Closing the screen stops listening: a later choice plays nowhere.
            await ((MvxAsyncCommand)fullscreen.CloseCommand).ExecuteAsync();
            // This message comes after the close, when the screen should have unsubscribed.
            host.Resolve<IMvxMessenger>().Publish(new ZappingMessage(this, channels[0], channels[0].Section));
            // A fixed delay is used because the test is checking that nothing happens; a screen
            // still subscribed would have switched the URI to channels[0] in this time.
            await Task.Delay(500);
            Assert.Equal(new Uri(channels[1].Channel.Url), player.CurrentMediaUri);
            // Stopping and waiting for IsStopped ends playback before the host is disposed.
            player.Stop();
            await WaitUntilAsync(() => player.IsStopped);
        }

        /// <summary>
        /// Follows the home screen through the live tab into a section, picks a channel into the
        /// mini player, and then goes fullscreen.
        /// </summary>
        [Fact]
        public async Task LiveSectionFromHomeShowsItsListAndGridAndAChosenChannelPlaysBesideTheListThenFullscreen()
        {
            using var host = await AppHost.StartAsync();
            using var server = new ClipServer(Wav(200));
            await StoreChannelsAsync(host, server);
            var player = host.Resolve<IPlayerManager>();

            // Home's grid opens the playlist's tabs; the live tab opens the section's screen,
            // which shows the channel list and the EPG grid of the section.
            var grid = await host.WaitForScreenAsync<PlaylistsViewModel>(g => g.Decorators?.Count == 1);
            await grid.OpenPlaylistCommand.ExecuteAsync(grid.Decorators[0]);
            var live = await host.WaitForScreenAsync<LiveSectionsViewModel>();
            // The load is not awaited; the next line polls Sections until the News section
            // appears.
            live.LoadIfNeededAsync();
            await WaitUntilAsync(() => live.Sections.Any(s => s.Section.Name == "News"));
            await live.OpenItemCommand.ExecuteAsync(live.Sections.Single(s => s.Section.Name == "News"));
            // The channel list is ready once both stored channels are listed.
            var channels = await host.WaitForScreenAsync<LiveChannelsViewModel>(c => c.ChannelDecorators.Count == 2);
            Assert.Equal("News", (await host.WaitForScreenAsync<EPGGridViewModel>()).SectionName);

            // The channel chosen plays in the mini player; choosing it again does not restart it.
            await channels.SelectChannelCommand.ExecuteAsync(channels.ChannelDecorators[0]);
            // The mini player is pushed on top of the stack.
            var mini = Assert.IsType<MyTVMiniPlayerViewModel>(host.Setup.Presenter.Stack.Last());
            // At least one second of playback makes a restart visible: after a restart the
            // position would drop back below one second.
            await WaitUntilAsync(() => player.IsPlaying && player.TimeSpanPosition >= TimeSpan.FromSeconds(1));
            // Choosing the same channel again must neither push a new mini player nor reset the
            // position.
            await channels.SelectChannelCommand.ExecuteAsync(channels.ChannelDecorators[0]);
            Assert.Same(mini, host.Setup.Presenter.Stack.Last());
            Assert.True(player.TimeSpanPosition >= TimeSpan.FromSeconds(1));

            // Casting to MvxAsyncCommand lets the test await the navigation before it reads the
            // stack.
            await ((MvxAsyncCommand)mini.FullscreenCommand).ExecuteAsync();
            var fullscreen = Assert.IsType<MyTVFullscreenPlayerViewModel>(host.Setup.Presenter.Stack.Last());
            Assert.Equal(channels.ChannelDecorators[0].Channel, fullscreen.PlayerInfoDecorator.Channel);
            player.Stop();
            await WaitUntilAsync(() => player.IsStopped);
        }

        /// <summary>
        /// Turns live history off through the recent settings screen, then plays a channel and
        /// expects no recent.
        /// </summary>
        [Fact]
        public async Task ChannelPlayedWithLiveHistoryOffWritesNoRecent()
        {
            using var host = await AppHost.StartAsync();
            using var server = new ClipServer(Wav(200));
            var (playlist, channels) = await StoreChannelsAsync(host, server);
            var player = host.Resolve<IPlayerManager>();
            // The history screen is found by type on the stack. The test relies on its first
            // setting's command switching live history off.
            await host.Resolve<IMvxNavigationService>().Navigate<SettingsRecentViewModel>();
            var history = host.Setup.Presenter.Stack.OfType<SettingsRecentViewModel>().Single();
            await ((MvxAsyncCommand)history.Settings[0].Command).ExecuteAsync();

            await host.Resolve<IMvxNavigationService>().Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(channels[0].ToPlayerInfoDecorator(playlist.Id));
            // Two seconds is longer than the other tests wait for a recent to appear, so an empty
            // recents list here means none was written.
            await WaitUntilAsync(() => player.IsPlaying && player.TimeSpanPosition >= TimeSpan.FromSeconds(2));

            Assert.Empty(await host.Resolve<IRecentQuery>().GetAllAsync());
            player.Stop();
            await WaitUntilAsync(() => player.IsStopped);
        }

        /// <summary>
        /// Checks resume from a stored position, and a hand-over from mini to fullscreen without a
        /// restart.
        /// </summary>
        [Fact]
        public async Task ChannelResumesWhereItWasWatchedAndTheMiniPlayerGoesFullscreenWithoutRestarting()
        {
            using var host = await AppHost.StartAsync();
            using var server = new ClipServer(Wav(200));
            var (playlist, channels) = await StoreChannelsAsync(host, server);
            var player = host.Resolve<IPlayerManager>();
            // A recent stored at 60 seconds is the position the channel should resume from.
            await host.Resolve<IRecentCommand>().AddToRecentsAsync(channels[0].Channel, position: TimeSpan.FromSeconds(60));

            await host.Resolve<IMvxNavigationService>().Navigate<MyTVMiniPlayerViewModel, PlayerInfoDecorator>(channels[0].ToPlayerInfoDecorator(playlist.Id));
            var mini = Assert.IsType<MyTVMiniPlayerViewModel>(host.Setup.Presenter.Stack.Last());
            // Reaching 60 seconds shows that playback started at the stored position rather than
            // at zero.
            await WaitUntilAsync(() => player.IsPlaying && player.TimeSpanPosition >= TimeSpan.FromSeconds(60));

            // Fullscreen takes the same channel on where it plays: not started again, nor moved on
            // by the stored position a second time.
            await ((MvxAsyncCommand)mini.FullscreenCommand).ExecuteAsync();
            var fullscreen = Assert.IsType<MyTVFullscreenPlayerViewModel>(host.Setup.Presenter.Stack.Last());
            // The fullscreen screen takes over the mini player's very decorator instance.
            Assert.Same(mini.PlayerInfoDecorator, fullscreen.PlayerInfoDecorator);
            // Pausing and resuming through the screen's command must keep the current position.
            fullscreen.PlayPauseCommand.Execute();
            await WaitUntilAsync(() => player.IsPaused);
            fullscreen.PlayPauseCommand.Execute();
            await WaitUntilAsync(() => player.IsPlaying);
            await Task.Delay(500);
            // The upper bound of 90 seconds catches a second seek: applying the stored 60 seconds
            // again would put the position near 120. A restart would fall below 60.
            Assert.InRange(player.TimeSpanPosition, TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(90));

            // A channel never watched starts at the beginning.
            await host.Resolve<IMvxNavigationService>().Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(channels[1].ToPlayerInfoDecorator(playlist.Id));
            await WaitUntilAsync(() => player.IsPlaying && player.CurrentMediaUri == new Uri(channels[1].Channel.Url));
            await Task.Delay(500);
            // channels[1] has no recent, so within the half second of waiting its position stays
            // under 30 seconds.
            Assert.InRange(player.TimeSpanPosition, TimeSpan.Zero, TimeSpan.FromSeconds(30));
            player.Stop();
            await WaitUntilAsync(() => player.IsStopped);
        }

        /// <summary>
        /// Reads the audio and subtitle panels' view models, and checks that casting without a
        /// found device keeps local playback.
        /// </summary>
        [Fact]
        public async Task TrackPanelsListTheTracksAndTheDiscovererCastsOnlyToAChromecastFound()
        {
            using var host = await AppHost.StartAsync();
            using var server = new ClipServer(Wav(30));
            var (playlist, channels) = await StoreChannelsAsync(host, server);
            var player = host.Resolve<IPlayerManager>();
            await host.Resolve<IMvxNavigationService>().Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(channels[0].ToPlayerInfoDecorator(playlist.Id));
            // The test waits for two audio tracks before the panels read them.
            await WaitUntilAsync(() => player.IsPlaying && player.AudioTracks.Count == 2);

            // The panels resolve their view models as the fullscreen view does, and show the
            // player's tracks once their show command ran.
            var audio = host.Resolve<IAudioTracksViewModel>();
            // The panel lists its tracks only after its show command has run.
            audio.ShowAudioTracksViewCommand.Execute();
            Assert.Equal(new[] { -1, 0 }, audio.AudioTracks.Select(t => t.Id));
            // Selecting the first listed entry must become the player's current audio track, with
            // Id -1.
            audio.SelectAudioTrackCommand.Execute(audio.AudioTracks[0]);
            await WaitUntilAsync(() => player.CurrentAudioTrack.Id == -1);
            var subtitles = host.Resolve<ISubtitlesViewModel>();
            subtitles.ShowSubtitlesViewCommand.Execute();
            // The clip has no subtitle tracks, so the panel lists none.
            Assert.Empty(subtitles.SubtitleTracks);

            // No Chromecast is found on this machine: choosing a name casts nowhere and the media
            // goes on playing here.
            var discoverer = host.Resolve<IRemotePlayerDiscoverer>();
            // No remote player is discovered in this environment, so selecting a name leaves
            // IsCasting false and the media keeps playing locally.
            host.Resolve<IChromecastDiscovererViewModel>().RemotePlayerSelectedCommand.Execute("Living Room");
            Assert.False(discoverer.IsCasting);
            Assert.True(player.IsPlaying);
            player.Stop();
            await WaitUntilAsync(() => player.IsStopped);
        }

        /// <summary>
        /// Plays a clip served as a live stream, with no length, and checks that time and the
        /// watched position still advance.
        /// </summary>
        [Fact]
        public async Task LiveStreamWithoutALengthAdvancesItsTimeAndWatchedPosition()
        {
            using var host = await AppHost.StartAsync();
            // With live: true the clip is served so that the player gets no length, which is why
            // Length stays 0 at the end of the test.
            using var server = new ClipServer(Wav(60), live: true);
            var (playlist, channels) = await StoreChannelsAsync(host, server);
            var player = host.Resolve<IPlayerManager>();

            await host.Resolve<IMvxNavigationService>().Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(channels[0].ToPlayerInfoDecorator(playlist.Id));
            var fullscreen = Assert.IsType<MyTVFullscreenPlayerViewModel>(host.Setup.Presenter.Stack.Last());
            // The player's TimeChanged is forwarded to the screen's command, so fullscreen.Time
            // follows the player.
            player.TimeChanged += (sender, e) => fullscreen.PlayerTimeReceivedCommand.Execute(e.Time);
            // Both the screen's time and the stored recent position must move forward, even though
            // the stream has no length.
            await WaitUntilAsync(() => fullscreen.Time >= 1000 && host.Resolve<IRecentQuery>().GetWithChannelAsync(channels[0].Channel).Result?.Position >= TimeSpan.FromSeconds(1));
            Assert.Equal(0, player.Length);
            player.Stop();
            await WaitUntilAsync(() => player.IsStopped);
        }
    }
}
