using MelviTra.Contracts.Core.AppInfo;
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core.EventArgs;
using MelviTra.ServiceModel.Core.Enums;
using LibVLCSharp.Shared;
using LibVLCSharp.Shared.Structures;
using MvvmCross;
using MvvmCross.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MelviTra.Player.Core
{
    /// <summary>
    /// The primary class that performs playback.
    /// </summary>
    /// <seealso cref="MelviTra.Contracts.Core.Player.IPlayerManager" />
    public class PlayerManager : IPlayerManager
    {
        /// <summary>
        /// A reference to the device info.
        /// </summary>
        private readonly IDeviceInfo deviceInfo;

        /// <summary>
        /// A reference to the application information.
        /// </summary>
        private readonly IAppInfo appInfo;

        /// <summary>
        /// A reference to the UI thread dispatcher.
        /// </summary>
        private readonly IMvxMainThreadAsyncDispatcher mainThreadAsyncDispatcher;

        /// <summary>
        /// The background dummy player. This is used when the main media player needs to be paused (no player).
        /// </summary>
        private readonly MediaPlayer backgroundDummyPlayer;

        /// <summary>
        /// The current renderer item.
        /// </summary>
        private RendererItem currentRendererItem;

        /// <summary>
        /// The current media.
        /// </summary>
        private Media currentMedia;

        /// <summary>
        /// The index of the next aspect ratio.
        /// </summary>
        private int nextAspectRatioIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerManager"/> class.
        /// </summary>
        /// <param name="playerConfig">The player configuration.</param>
        /// <param name="videoView">The video view.</param>
        /// <param name="deviceInfo">A reference to the device info.</param>
        /// <param name="appInfo">The application information.</param>
        /// <param name="mainThreadAsyncDispatcher">The background dispatcher.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerManager(IPlayerConfig playerConfig, IPlayerVideoView videoView, IDeviceInfo deviceInfo, IAppInfo appInfo, IMvxMainThreadAsyncDispatcher mainThreadAsyncDispatcher)
        {
            // Wires one LibVLC instance to the main player, the dummy player and the view, then
            // hooks the engine events. Both players must exist before RegisterEvents, which
            // subscribes to MediaPlayer.
            this.deviceInfo = deviceInfo;
            this.appInfo = appInfo;
            this.mainThreadAsyncDispatcher = mainThreadAsyncDispatcher;

            // Both players and every Media created here come from this one instance, so they all
            // share the options from the player config.
            LibVlc = new LibVLC(true, playerConfig.Options);
            MediaPlayer = new MediaPlayer(LibVlc) { AspectRatio = "16:9" };

            MediaPlayer.EnableHardwareDecoding = true;

            // Breaks the VideoView. 
            MediaPlayer.AspectRatio = "16:9";

            // Shares LibVlc with the main player and is never given to the view; StartDummyPlayer
            // and the Stopped handler drive it.
            backgroundDummyPlayer = new MediaPlayer(LibVlc);
            videoView.MediaPlayer = MediaPlayer;

            // Only a static view supplies native handles; both are copied so video is drawn into
            // that view. Other views rely on the MediaPlayer assignment above.
            if (videoView is IPlayerVideoViewStatic staticView)
            {
                MediaPlayer.Hwnd = staticView.Hwnd;
                MediaPlayer.NsObject = staticView.NsObject;
            }

            // RegisterEvents is virtual and runs from this constructor, so an override executes
            // before any derived constructor body.
            RegisterEvents();

            // Index of the next entry CycleAspectRatios applies; 0 means the first AspectRatio
            // value comes next.
            nextAspectRatioIndex = 0;

            Setup();
        }

        #region IPlayerManager

        /// <summary>
        /// Gets the lib vlc.
        /// </summary>
        /// <value>
        /// The lib vlc.
        /// </value>
        public LibVLC LibVlc { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        /// <summary>
        /// Gets the media player.
        /// </summary>
        /// <value>
        /// The media player.
        /// </value>
        public MediaPlayer MediaPlayer { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        /// <summary>
        /// Gets the supported aspect ratios.
        /// </summary>
        /// <value>
        /// The supported aspect ratios.
        /// </value>
        public AspectRatio[] SupportedAspectRatios { [MethodImpl(MethodImplOptions.NoInlining)] get => Enum.GetValues(typeof(AspectRatio)).Cast<AspectRatio>().ToArray(); }

        /// <summary>
        /// Gets or sets the aspect ratio.
        /// </summary>
        /// <value>
        /// The aspect ratio.
        /// </value>
        public string AspectRatio { get => MediaPlayer.AspectRatio; [MethodImpl(MethodImplOptions.NoInlining)] set => MediaPlayer.AspectRatio = value; }

        /// <summary>
        /// Gets the available audio tracks.
        /// </summary>
        /// <value>
        /// The available audio tracks.
        /// </value>
        public List<TrackDescription> AudioTracks { [MethodImpl(MethodImplOptions.NoInlining)] get => MediaPlayer.AudioTrackDescription.ToList(); }

        /// <summary>
        /// Gets the available subtitle tracks.
        /// </summary>
        /// <value>
        /// The available subtitle tracks.
        /// </value>
        public List<TrackDescription> Subtitles { [MethodImpl(MethodImplOptions.NoInlining)] get => MediaPlayer.SpuDescription.ToList(); }

        /// <summary>
        /// Gets the current media URI.
        /// </summary>
        /// <value>
        /// The current media URI.
        /// </value>
        public Uri CurrentMediaUri { [MethodImpl(MethodImplOptions.NoInlining)] private set; get; }

        /// <summary>
        /// Gets the current audio track.
        /// </summary>
        /// <value>
        /// The current audio track.
        /// </value>
        public TrackDescription CurrentAudioTrack { [MethodImpl(MethodImplOptions.NoInlining)] get => MediaPlayer.AudioTrackDescription.FirstOrDefault(a => a.Id == MediaPlayer.AudioTrack); }

        /// <summary>
        /// Gets the current subtitle track.
        /// </summary>
        /// <value>
        /// The current subtitle track.
        /// </value>
        public TrackDescription CurrentSubtitleTrack { [MethodImpl(MethodImplOptions.NoInlining)] get => MediaPlayer.SpuDescription.FirstOrDefault(a => a.Id == MediaPlayer.Spu); }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public float Position { [MethodImpl(MethodImplOptions.NoInlining)] set => MediaPlayer.Position = value; }

        /// <summary>
        /// Gets the playback rate.
        /// </summary>
        /// <value>
        /// The playback rate.
        /// </value>
        public float PlaybackRate { [MethodImpl(MethodImplOptions.NoInlining)] get => MediaPlayer.Rate; }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public long Length { [MethodImpl(MethodImplOptions.NoInlining)] get => MediaPlayer.Length; }

        /// <summary>
        /// Gets the position as a time span.
        /// </summary>
        /// <value>
        /// The position as a time span.
        /// </value>
        public TimeSpan TimeSpanPosition { [MethodImpl(MethodImplOptions.NoInlining)] get => TimeSpan.FromMilliseconds(MediaPlayer.Time); }

        /// <summary>
        /// Gets a value indicating whether this instance is playing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is playing; otherwise, <c>false</c>.
        /// </value>
        public bool IsPlaying { [MethodImpl(MethodImplOptions.NoInlining)] get => MediaPlayer.IsPlaying; }

        /// <summary>
        /// Gets a value indicating whether this instance is seekable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is seekable; otherwise, <c>false</c>.
        /// </value>
        public bool IsSeekable { [MethodImpl(MethodImplOptions.NoInlining)] get => MediaPlayer.IsSeekable; }

        /// <summary>
        /// Gets a value indicating whether this instance is paused.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is paused; otherwise, <c>false</c>.
        /// </value>
        public bool IsPaused { [MethodImpl(MethodImplOptions.NoInlining)] private set; get; }

        /// <summary>
        /// Gets a value indicating whether this instance is stopped.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is stopped; otherwise, <c>false</c>.
        /// </value>
        public bool IsStopped { [MethodImpl(MethodImplOptions.NoInlining)] private set; get; }

        /// <summary>
        /// Occurs when [position changed].
        /// </summary>
        public event EventHandler<MediaPlayerTimeChangedWithMediaEventArgs> TimeChanged;

        /// <summary>
        /// Occurs when [length changed].
        /// </summary>
        public event EventHandler<MediaPlayerLengthChangedWithMediaEventArgs> LengthChanged;

        /// <summary>
        /// Occurs when [playing].
        /// </summary>
        public event EventHandler<MediaPlayerMediaEventArgs> Playing;

        /// <summary>
        /// Occurs when [paused].
        /// </summary>
        public event EventHandler<MediaPlayerMediaEventArgs> Paused;

        /// <summary>
        /// Occurs when [will stop].
        /// </summary>
        public event EventHandler<MediaPlayerMediaEventArgs> WillStop;

        /// <summary>
        /// Occurs when [stopped].
        /// </summary>
        public event EventHandler<MediaPlayerMediaEventArgs> Stopped;

        /// <summary>
        /// Occurs when [buffering].
        /// </summary>
        public event EventHandler<MediaPlayerBufferingMediaEventArgs> Buffering;

        /// <summary>
        /// Plays the specified URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Play(Uri uri)
        {
            // Cleared first, so a null URI or a throw below leaves no stale media for SetRenderer
            // to replay.
            currentMedia = null;

            // A null URI only pauses; CurrentMediaUri keeps its previous value.
            if (uri == null)
            {
                MediaPlayer.Pause();
                return;
            }

            // http and https are opened as locations and file URIs by local path; any other
            // absolute scheme throws "UnsupportedScheme". Relative URIs go to libvlc unchanged as
            // a location.
            if (uri.IsAbsoluteUri)
            {
                if (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp)
                    currentMedia = new Media(LibVlc, uri.AbsoluteUri, FromType.FromLocation);
                else if (uri.Scheme == Uri.UriSchemeFile)
                    currentMedia = new Media(LibVlc, uri.LocalPath, FromType.FromPath);
                else
                    throw new InvalidOperationException("UnsupportedScheme");
            }
            else currentMedia = new Media(LibVlc, uri.ToString(), FromType.FromLocation);

            if (currentMedia == null)
                throw new InvalidOperationException("InvalidMedia");

            // The renderer is applied before playing so new media starts on the cast device; with
            // none set, output stays local.
            if (currentRendererItem != null)
                MediaPlayer.SetRenderer(currentRendererItem);

            MediaPlayer.Play(currentMedia);

            // Updated only after MediaPlayer.Play returns; if anything above throws, the previous
            // URI stays.
            CurrentMediaUri = uri;
        }

        /// <summary>
        /// Resumes playback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Resume()
        {
            // Play without media resumes the current one; the guard avoids calling it on a player
            // that is already playing.
            if (MediaPlayer.IsPlaying == false)
                MediaPlayer.Play();
        }

        /// <summary>
        ///  Pauses playback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pause()
        {
            // libvlc's pause toggles, so the guard keeps a paused player from being resumed here.
            if (MediaPlayer.IsPlaying)
                MediaPlayer.Pause();
        }

        /// <summary>
        ///  Stops playback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Stop()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Cycles the aspect ratios.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CycleAspectRatios()
        {
            // The index wraps at the number of enum values. With three values, successive calls
            // apply indexes 0, 1, 2, 0.
            var length = SupportedAspectRatios.Length;
            if (nextAspectRatioIndex >= length)
                nextAspectRatioIndex = 0;

            // The applied string is the enum value's description; the index then points at the next
            // entry.
            MediaPlayer.AspectRatio = SupportedAspectRatios[nextAspectRatioIndex].GetDescription();
            nextAspectRatioIndex++;
        }

        /// <summary>
        /// Seeks the specified time span.
        /// </summary>
        /// <param name="timeSpan">The time span.</param>
        /// <param name="forward">if set to <c>true</c> [forward].</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Seek(TimeSpan timeSpan, bool forward = true)
        {
            if (forward)
            {
                // Times are in milliseconds. Example: at 60000 ms a 120 s skip gives 180000; with
                // Length 150000 it is clamped to 149900, 100 ms before the end.
                var position = MediaPlayer.Time + Convert.ToInt64(timeSpan.TotalMilliseconds);

                if (position > Length)
                    position = Length - 100;

                MediaPlayer.Time = position;
            }
            else
            {
                // Backward skips clamp at 0, so skipping 180 s from 60000 ms lands at the start.
                var position = MediaPlayer.Time - Convert.ToInt64(timeSpan.TotalMilliseconds);

                if (position < 0)
                   position = 0;

                MediaPlayer.Time = position;
            }
        }

        /// <summary>
        /// Sets the renderer.
        /// </summary>
        /// <param name="rendererItem">The renderer item.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRenderer(RendererItem rendererItem)
        {
            // Stored so later Play calls and StartDummyPlayer use the same renderer.
            currentRendererItem = rendererItem;

            MediaPlayer.SetRenderer(rendererItem);

            // Without media only the renderer changes; playback starts on it at the next Play.
            if (currentMedia == null)
                return;

            // Stopping and replaying the current media moves it to the new renderer.
            MediaPlayer.Stop();

            MediaPlayer.Play(currentMedia);
        }

        /// <summary>
        /// Sets the audio track.
        /// </summary>
        /// <param name="trackDescription">The track description.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAudioTrack(TrackDescription trackDescription)
        {
            // The id comes from one of AudioTracks; SetSubtitleTrack does the same with Subtitles.
            MediaPlayer.SetAudioTrack(trackDescription.Id);
        }

        /// <summary>
        /// Sets the subtitle track.
        /// </summary>
        /// <param name="trackDescription">The track description.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSubtitleTrack(TrackDescription trackDescription)
        {
            MediaPlayer.SetSpu(trackDescription.Id);
        }

        /// <summary>
        /// Starts the dummy VLC engine. This is used to destroy any video streams running in the background.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartDummyPlayer()
        {
            // Loads the bundled clip from the application path, plays it on the current renderer
            // and stops it at once; the media is disposed when the block ends.
            using (var media = new Media(LibVlc, new Uri($"file://{appInfo.ApplicationPath}/Resources/Media/Transparent1080p.mp4")))
            {
                backgroundDummyPlayer.SetRenderer(currentRendererItem);
                backgroundDummyPlayer.Play(media);
                backgroundDummyPlayer.Stop();
            }
        }

        /// <summary>
        /// Stops the backgrount dummy player.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopDummyPlayer()
        {
            backgroundDummyPlayer.Stop();
        }
        #endregion IPlayerManager

        /// <summary>
        /// Registers the VLC engine events.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void RegisterEvents()
        {
            // Only Buffering is re-dispatched to the main thread; the other events reach
            // subscribers on the thread that raised them.
            MediaPlayer.TimeChanged += (object sender, MediaPlayerTimeChangedEventArgs e) =>
            {
                // Do not record times within the last 3 secs or less than 0. 
                var time = e.Time;

                // Example: with Length 600000, times from 597000 on are not forwarded. While
                // Length is 0, as a live stream's is, every time is forwarded.
                if (Length > 0 && time >= Length - 3000)
                    return;

                if (time < 0)
                    return;

                // Provide other handlers with our player alongside the current uri.
                TimeChanged?.Invoke(this, new MediaPlayerTimeChangedWithMediaEventArgs(time, Length)
                {
                    Uri = CurrentMediaUri,
                    MediaPlayer = MediaPlayer
                });
            };

            MediaPlayer.LengthChanged += (object sender, MediaPlayerLengthChangedEventArgs e) =>
            {
                LengthChanged?.Invoke(this, new MediaPlayerLengthChangedWithMediaEventArgs(e.Length)
                {
                    Uri = CurrentMediaUri,
                    MediaPlayer = MediaPlayer
                });
            };

            MediaPlayer.Playing += (object sender, EventArgs args) =>
            {
                // Flags change before the player check so IsPaused and IsStopped are current when
                // Playing is raised. LibVLCSharp passes its event manager as sender, so the
                // handlers check the player they were attached to.
                IsPaused = false;
                IsStopped = false;

                if (MediaPlayer == null)
                    return;

                Playing?.Invoke(this, new MediaPlayerMediaEventArgs
                {
                    Uri = CurrentMediaUri,
                    MediaPlayer = MediaPlayer
                });
            };

            MediaPlayer.Paused += (object sender, EventArgs args) =>
            {
                IsPaused = true;

                if (MediaPlayer == null)
                    return;

                Paused?.Invoke(this, new MediaPlayerMediaEventArgs
                {
                    Uri = CurrentMediaUri,
                    MediaPlayer = MediaPlayer
                });
            };

            MediaPlayer.Stopped += (object sender, EventArgs args) =>
            {
                // Stopping clears the pause flag, so a stopped player never reports IsPaused.
                IsStopped = true;
                IsPaused = false;

                if (MediaPlayer == null)
                    return;

                // Any stop of the main player also stops the dummy player.
                StopDummyPlayer();

                Stopped?.Invoke(this, new MediaPlayerMediaEventArgs
                {
                    Uri = CurrentMediaUri,
                    MediaPlayer = MediaPlayer
                });
            };

            MediaPlayer.Buffering += async (object sender, MediaPlayerBufferingEventArgs args) =>
            {
                if (MediaPlayer == null)
                    return;

                // Awaited per event; the cache value from args is captured for the main-thread
                // callback.
                await mainThreadAsyncDispatcher.ExecuteOnMainThreadAsync(() =>
                {
                    Buffering?.Invoke(this, new MediaPlayerBufferingMediaEventArgs(args.Cache)
                    {
                        Uri = CurrentMediaUri,
                        MediaPlayer = MediaPlayer
                    });
                });
            };
        }

        /// <summary>
        /// Setups this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Setup()
        {
            // The text renderer calls are VLCKit's, which only iOS and tvOS have.
            if (deviceInfo.Platform == DevicePlatform.Ios || deviceInfo.Platform == DevicePlatform.Tvos)
                ConfigureTextRenderer();
        }

        /// <summary>
        /// Configures the text renderer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ConfigureTextRenderer()
        {
            Native.LibVLCMediaPlayerSetTextRendererFontSize(MediaPlayer.NativeReference, (int)TextRendererOption.FontSize, 128);
            // The font name goes to native code as a UTF-8 buffer that PerformInteropAndFree
            // releases right after the call.
            var fontName = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUTF8("Arial");
            MarshalUtils.PerformInteropAndFree(() => Native.LibVLCMediaPlayerSetTextRendererFont(MediaPlayer.NativeReference, (int)TextRendererOption.Font, fontName), fontName);
            Native.LibVLCMediaPlayersetTextRendererFontColor(MediaPlayer.NativeReference, (int)TextRendererOption.FontColor, 0xFFFFFF);
            Native.LibVLCMediaPlayersetTextRendererFontForceBold(MediaPlayer.NativeReference, (int)TextRendererOption.FontForceBold, true);
        }
    }
}
