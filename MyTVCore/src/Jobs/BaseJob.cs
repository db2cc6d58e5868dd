/*
 * Sets out what each job supplies: an identifier, an execution order, a job type, an optional
 * earliest begin date, an enabled flag and an asynchronous run that reports its outcome as a
 * boolean. The base holds no state, and each derived job fixes these values itself.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.ServiceModel.Core.Enums;

namespace MyTV.Core.Jobs
{
    public abstract class BaseJob : IJob
    {
        public abstract string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        public abstract int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        public abstract JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        public abstract DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        public abstract bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public abstract Task<bool> RunAsync(CancellationToken cancelToken = default(CancellationToken));

    }
}
