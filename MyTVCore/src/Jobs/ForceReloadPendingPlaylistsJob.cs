/*
 * A recurring in-process job that reloads, one after another, each playlist the playlist query
 * reports as pending. It then publishes a resource-loading message with Loading set to false so
 * listening views can refresh. Its services come from the global resolver at run time, and the
 * class has no constructor arguments, which JobResolver's Activator.CreateInstance call requires.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;

namespace MyTV.Core.Jobs
{
    public class ForceReloadPendingPlaylistsJob : BaseJob, IForceReloadPendingPlaylistsJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(IForceReloadPendingPlaylistsJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.ReccuringInProcess;

        /// <summary>
        /// Evaluated once, when the instance is created: an instance created at time T reports T
        /// plus three minutes for as long as it lives.
        /// </summary>
        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = DateTime.UtcNow.AddMinutes(3);

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = 50;

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task<bool> RunAsync(CancellationToken cancelToken = default(CancellationToken))
        {
            IPlaylistRetriever playlistRetriever = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IPlaylistRetriever>();
            IPlaylistQuery playlistQuery = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IPlaylistQuery>();
            // Each reload is awaited before the next starts, so an exception from one reload ends
            // the run early and the refresh message below is not published.
            foreach (var playlist in await playlistQuery.GetAllPendingAsync(cancelToken))
                await playlistRetriever.ReloadAsync(playlist, false, cancelToken);

            //refresh UI
            MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(
                new MyTV.Core.Messages.ResourceLoadingViewModelLoadMessage(MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>())
                {
                    Loading = false
                });

            // Reaching this line means every reload and the publish finished without throwing.
            return true;
        }
    }
}
