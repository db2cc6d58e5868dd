/*
 * A direct job with the largest possible execution order. Its run touches no service and completes
 * at once with true, so scheduling it always reports success.
 */
using System;
using MelviTra.ServiceModel.Core.Enums;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MyTV.Core.Contracts;

namespace MyTV.Core.Jobs
{
    public class PushServiceInitializerJob : BaseJob, IPushServiceInitializerJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(IPushServiceInitializerJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.Direct;

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = int.MaxValue;

        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = null;

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Task<bool> RunAsync(CancellationToken cancelToken = default(CancellationToken))
        {
            // Task.FromResult hands back an already completed task, so callers awaiting it
            // continue without any asynchronous wait.
            return Task.FromResult(true);
        }
    }
}
