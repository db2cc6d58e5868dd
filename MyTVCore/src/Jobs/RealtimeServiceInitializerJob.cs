/*
 * A direct job with the largest possible execution order. It resolves the realtime service wrapper
 * and calls WaitOnPlaylistCommunicator with a fifteen-minute time span. It then reports success.
 */
using System;
using MelviTra.ServiceModel.Core.Enums;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MyTV.Core.Contracts;

namespace MyTV.Core.Jobs
{
    public class RealtimeServiceInitializerJob : BaseJob, IRealtimeServiceInitializerJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(IRealtimeServiceInitializerJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.Direct;

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = int.MaxValue;

        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = null;

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Task<bool> RunAsync(CancellationToken cancelToken = default(CancellationToken))
        {
            MyTV.RealtimeService.RealtimeServiceWrapper wrapper = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<RealtimeService.RealtimeServiceWrapper>();
            // This call is not awaited. RunAsync returns only after it returns, and any time it
            // spends is spent on the calling thread.
            wrapper.WaitOnPlaylistCommunicator(TimeSpan.FromMinutes(15));
            // True is returned whenever the call above returns without throwing.
            return Task.FromResult(true);
        }
    }
}
