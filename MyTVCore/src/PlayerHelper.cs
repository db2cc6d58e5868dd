using System;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core.EventArgs;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Exceptions;

namespace MyTV.Core
{
    /// <summary>
    /// Links the player to the recent list, so playback can resume where the viewer stopped.
    /// </summary>
    public class PlayerHelper : IPlayerHelper
    {
        private readonly IPlayerManager playerManager;
        private readonly IRecentCommand recentCommand;
        private readonly IRecentQuery recentQuery;
        private readonly IAppConfig appConfig;
        private readonly ISettingQuery settingQuery;
        private PlayerInfoDecorator playerInfoDecorator;
        private int? watchedUntilPosition;
        private int? writtenPosition;
        private int maxNumberOfRecents;

        /// <summary>
        /// The decorator of the item being played, as PrepareAsync took it.
        /// </summary>
        protected PlayerInfoDecorator PlayerInfoDecorator
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.playerInfoDecorator = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlayerHelper(IPlayerManager playerManager, IRecentCommand recentCommand,
            IRecentQuery recentQuery, IAppConfig appConfig, ISettingQuery settingQuery)
        {
            this.playerManager = playerManager;
            this.recentCommand = recentCommand;
            this.recentQuery = recentQuery;
            this.appConfig = appConfig;
            this.settingQuery = settingQuery;

            // Playing puts the item in the recents; each second it plays on is written as its
            // watched position.
            this.playerManager.Playing += this.OnPlaying;
            this.playerManager.TimeChanged += this.UpdateRecent;
        }

        /// <summary>
        /// Takes the item about to play and the position it was watched until, where playing
        /// resumes. The item the player plays or pauses already (the mini player opened
        /// fullscreen) goes on from where it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task PrepareAsync(PlayerInfoDecorator decorator, CancellationToken token = default)
        {
            var isPlaying = this.playerManager.CurrentMediaUri == decorator.MediaUri
                && (this.playerManager.IsPlaying || this.playerManager.IsPaused);

            this.watchedUntilPosition = isPlaying ? null
                : await this.GetWatchedUntilPositionAsync(decorator, token).ConfigureAwait(false);
            this.writtenPosition = null;
            // The history limit stored for the item's kind, the app's own until one is stored.
            var limits = (await this.settingQuery.GetBySettingTypeAsync(SettingType.Recent, token).ConfigureAwait(false))?.SettingData as RecentSettingData;
            this.maxNumberOfRecents = limits == null ? this.appConfig.MaxNumberOfRecents
                : decorator.Channel?.ChannelType == ChannelType.Live ? limits.LiveNumberOfRecents : limits.VodNumberOfRecents;
            this.PlayerInfoDecorator = decorator;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void OnPlaying(object sender, MediaPlayerMediaEventArgs args)
        {
            // The resume position is used once, by the first Playing of the item; the seek runs
            // off the player's event thread, as libvlc takes no calls from its own events.
            var position = this.watchedUntilPosition;
            this.watchedUntilPosition = null;

            if (position > 0 && args.Uri == this.playerInfoDecorator?.MediaUri)
                Task.Run(() => this.playerManager.Seek(TimeSpan.FromSeconds(position.Value)));

            this.UpdateRecent(sender, args);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected async Task<int?> GetWatchedUntilPositionAsync(PlayerInfoDecorator decorator,
            CancellationToken token)
        {
            // The recent entry is looked up by the decorated item's channel. No entry gives
            // null rather than a zero position.
            var recentItem = (await this.recentQuery.GetWithChannelAsync(decorator.Channel, token)
                .ConfigureAwait(false));

            if (recentItem == null) return null;
            
            return (int?)recentItem.Position?.TotalSeconds;

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async void UpdateRecent(object sender, System.EventArgs args)
        {
            // Only the item PrepareAsync took is written, and a position once each second.
            var decorator = this.playerInfoDecorator;
            if (decorator?.Channel == null || (args as MediaPlayerMediaEventArgs)?.Uri != decorator.MediaUri)
                return;

            TimeSpan? position = null;
            if (args is MediaPlayerTimeChangedWithMediaEventArgs timeArgs)
            {
                var seconds = (int)(timeArgs.Time / 1000);
                if (seconds == this.writtenPosition)
                    return;

                this.writtenPosition = seconds;
                position = TimeSpan.FromSeconds(seconds);
            }

            // A history turned off (0) keeps no recent.
            if (this.maxNumberOfRecents == 0)
                return;

            try
            {
                await this.recentCommand.AddToRecentsAsync(decorator.Channel, position: position,
                    maxNumberOfItems: this.maxNumberOfRecents).ConfigureAwait(false);
            }
            catch (RecordExistsException)
            {
                // The channel was in the recents already: the command has written its position.
            }
        }
    }
}
