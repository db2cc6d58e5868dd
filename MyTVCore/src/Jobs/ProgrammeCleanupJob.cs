/*
 * A scheduled job that asks the programme command to delete programmes older than a cutoff. The
 * cutoff is the current UTC time minus 24 hours. Its earliest begin date is six hours after the
 * instance is created.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;

namespace MyTV.Core.Jobs
{
    /// <summary>
    /// Scheduled job that removes programmes that ended more than 24 hours ago.
    /// </summary>
    public class ProgrammeCleanupJob : BaseJob, IProgrammeCleanupJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(IProgrammeCleanupJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.Scheduled;

        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = DateTime.UtcNow.AddHours(6);

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = 50;

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task<bool> RunAsync(CancellationToken token = default)
        {
            ILogger<ProgrammeCleanupJob> logger = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<ILogger<ProgrammeCleanupJob>>();
            IProgrammeCommand programmeCommand = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IProgrammeCommand>();
            // A run at 12:00 UTC passes 12:00 UTC of the previous day as the cutoff. Which
            // programme time is compared against it is decided inside DeleteProgrammesAsync.
            await programmeCommand.DeleteProgrammesAsync(DateTime.UtcNow.AddHours(-24), token).ConfigureAwait(false);

            // An exception from the delete propagates instead of yielding false.
            return true;
        }
    }
}
