/*
 * Declares a scheduled job that, when run, looks up the programme updater through the global
 * resolver rather than constructor injection and forces one update.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Contracts;

namespace MyTV.Core.Jobs
{
    /// <summary>
    /// Scheduled job with order 30 and a one-minute earliest start. RunAsync runs the programme
    /// updater and reports success once it is done.
    /// </summary>
    public class ProgrammeUpdaterScheduledJob : BaseJob, IProgrammeUpdaterScheduledJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(IProgrammeUpdaterScheduledJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.Scheduled;

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = 30;

        /// <summary>
        /// Evaluated once when the instance is built, so the one-minute delay counts from
        /// construction, not from each run.
        /// </summary>
        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = DateTime.UtcNow.AddMinutes(1);

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task<bool> RunAsync(CancellationToken token = default(CancellationToken))
        {
            // Looked up inside RunAsync rather than held in a field, so nothing is resolved until
            // the job actually runs.
            IProgrammeUpdater programmeUpdater = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IProgrammeUpdater>();
            // An exception from the update propagates out of RunAsync, so true is returned only
            // when the update finishes without throwing.
            await programmeUpdater.ForceUpdateAsync(token: token).ConfigureAwait(false);
            return true;
        }
    }
}
