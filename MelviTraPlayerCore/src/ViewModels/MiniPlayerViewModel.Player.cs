using MelviTra.Contracts.Core.Player;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace MelviTra.Player.Core.ViewModels
{
    /// <summary>
    /// Mini media player: the player it drives, its commands and the playback state the player
    /// view reports.
    /// </summary>
    public partial class MiniPlayerViewModel : IChromecastDiscovererViewModel
    {
        /// <summary>
        /// The logger.
        /// </summary>
        protected readonly ILogger logger;

        /// <summary>
        /// The playing state.
        /// </summary>
        private bool isPlaying;

        /// <summary>
        /// The length in milliseconds.
        /// </summary>
        private long length;

        /// <summary>
        /// The time in milliseconds.
        /// </summary>
        private long time;

        /// <summary>
        /// Initializes a new instance of the <see cref="MiniPlayerViewModel"/> class.
        /// </summary>
        /// <param name="loggerFactory">The logger factory.</param>
        /// <param name="playerManager">The player manager.</param>
        /// <param name="remotePlayerDiscoverer">The Chromecast discoverer.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MiniPlayerViewModel(ILoggerFactory loggerFactory, IPlayerManager playerManager, IRemotePlayerDiscoverer remotePlayerDiscoverer)
        {
            logger = loggerFactory.CreateLogger(GetType());
            PlayerManager = playerManager;
            RemotePlayerDiscoverer = remotePlayerDiscoverer;

            PlayPauseCommand = new MvxCommand(DoPlayPause);
            StopCommand = new MvxCommand(DoStop);
            CloseCommand = new MvxAsyncCommand(() => NavigationService.Close(this));
            FullscreenCommand = new MvxAsyncCommand(() => NavigationService.Navigate<FullscreenPlayerViewModel, Uri>(MediaUri));
            ChromecastFlingCommand = new MvxCommand(DoChromecastFling);
            RemotePlayerSelectedCommand = new MvxCommand<string>(RemotePlayerDiscoverer.StartCasting);

            // The player view executes these on the player's events.
            LengthReceivedCommand = new MvxCommand<long>(value => Length = value);
            PlayerTimeReceivedCommand = new MvxCommand<long>(value => Time = value);
            PlayerPlayingReceivedCommand = new MvxCommand<Uri>(uri => IsPlaying = true);
            PlayerPausedReceivedCommand = new MvxCommand<Uri>(uri => IsPlaying = false);
            PlayerStopReceivedCommand = new MvxCommand<Uri>(uri => IsPlaying = false);

            RemotePlayerDiscoverer.Chromecasts.CollectionChanged += (sender, e) => RaisePropertyChanged(nameof(HasChromecastSupport));
        }

        /// <summary>
        /// Gets the player manager.
        /// </summary>
        /// <value>
        /// The player manager.
        /// </value>
        protected IPlayerManager PlayerManager { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        /// <summary>
        /// Gets the Chromecast discoverer.
        /// </summary>
        /// <value>
        /// The Chromecast discoverer.
        /// </value>
        protected IRemotePlayerDiscoverer RemotePlayerDiscoverer { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        /// <summary>
        /// Gets or sets the fullscreen command.
        /// </summary>
        /// <value>
        /// The fullscreen command.
        /// </value>
        public IMvxCommand FullscreenCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the Chromecast fling command.
        /// </summary>
        /// <value>
        /// The Chromecast fling command.
        /// </value>
        public IMvxCommand ChromecastFlingCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the command the Chromecast discoverer runs with the chosen Chromecast's name.
        /// </summary>
        public IMvxCommand RemotePlayerSelectedCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the command the view runs with the media's length.
        /// </summary>
        public IMvxCommand LengthReceivedCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the command the view runs with the playback time.
        /// </summary>
        public IMvxCommand PlayerTimeReceivedCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the command the view runs when playback starts.
        /// </summary>
        public IMvxCommand PlayerPlayingReceivedCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the command the view runs when playback pauses.
        /// </summary>
        public IMvxCommand PlayerPausedReceivedCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the command the view runs when playback stops.
        /// </summary>
        public IMvxCommand PlayerStopReceivedCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets a value indicating whether a Chromecast was found to cast to.
        /// </summary>
        public bool HasChromecastSupport { [MethodImpl(MethodImplOptions.NoInlining)] get => RemotePlayerDiscoverer.Chromecasts.Count > 0; }

        /// <summary>
        /// Gets a value indicating whether the media plays, as the player view last reported.
        /// </summary>
        public bool IsPlaying { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref isPlaying, value); get => isPlaying; }

        /// <summary>
        /// Gets the media's length in milliseconds, as the player view last reported.
        /// </summary>
        public long Length { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref length, value); get => length; }

        /// <summary>
        /// Gets the playback time in milliseconds, as the player view last reported.
        /// </summary>
        public long Time { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref time, value); get => time; }

        /// <summary>
        /// Starts playing the media, unless the player already plays or pauses it (the mini player
        /// opened fullscreen, for one).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Task Initialize()
        {
            if (PlayerManager.CurrentMediaUri != MediaUri || !(PlayerManager.IsPlaying || PlayerManager.IsPaused))
                PlayerManager.Play(MediaUri);

            return base.Initialize();
        }

        /// <summary>
        /// Does the Chromecast fling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoChromecastFling()
        {
            // Casting stops when it runs; otherwise the media goes to the first Chromecast found.
            if (RemotePlayerDiscoverer.IsCasting)
                RemotePlayerDiscoverer.StopCasting();
            else if (HasChromecastSupport)
                RemotePlayerDiscoverer.StartCasting(RemotePlayerDiscoverer.Chromecasts.First());
        }
    }
}
