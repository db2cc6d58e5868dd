using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Adapter;
using MelviTra.Contracts.Core.KeyValueStore;
using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core.EventArgs;
using MyTV.Backend.Enums;
using MyTV.Core.Contracts;
using MyTV.Core.Contracts.QueuedTaskProcessor.Jobs;
using MyTV.Core.Decorators;
using MyTV.DataModel.Command;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Query;
using MelviTra.ServiceModel.Core.QueuedTaskProcessor.Jobs;
using MelviTra.Contracts.Core.Schedule;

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
        private PlayerInfoDecorator playerInfoDecorator;

        /// <summary>
        /// Write-only. Subclasses set the decorator for the item being played, and there is no
        /// getter.
        /// </summary>
        protected PlayerInfoDecorator PlayerInfoDecorator
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.playerInfoDecorator = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlayerHelper(IPlayerManager playerManager, IRecentCommand recentCommand,
            IRecentQuery recentQuery, IAppConfig appConfig)
        {
            this.playerManager = playerManager;
            this.recentCommand = recentCommand;
            this.recentQuery = recentQuery;
            this.appConfig = appConfig;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void OnPlaying(object sender, MediaPlayerMediaEventArgs args)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected async Task<int?> GetWatchedUntilPositionAsync(PlayerInfoDecorator decorator,
            CancellationToken token)
        {
            // The recent entry is looked up by the decorated item's descriptor. No entry gives
            // null rather than a zero position.
            var recentItem = (await this.recentQuery.GetDecoratedRecentAsync(decorator.DescriptorModel.ToDescriptor(), token)
                .ConfigureAwait(false));

            if (recentItem == null) return null;
            
            return recentItem.WatchedPositionInSecs;

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async void UpdateRecent(object sender, System.EventArgs args)
        {
        }
    }
}
