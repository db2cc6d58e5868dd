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
    /// Scheduled job that removes channel-day data older than 24 hours.
    /// </summary>
    public class ProgrammeCleanupJob : BaseJob, IProgrammeCleanupJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(IProgrammeCleanupJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.Scheduled;

        /// <summary>
        /// Fixed at construction: the first run is no earlier than six hours after the instance is
        /// created.
        /// </summary>
        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = DateTime.UtcNow.AddHours(6);

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = 50;

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task<bool> RunAsync(CancellationToken token = default)
        {
            ILogger<ProgrammeCleanupJob> logger = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<ILogger<ProgrammeCleanupJob>>();
            IChannelDayCommand channelDayCommand = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IChannelDayCommand>();
            // ConfigureAwait(false) may resume off the calling context. Nothing after this line
            // depends on that context.
            await channelDayCommand.Clean24HoursOlderThanAsync(token).ConfigureAwait(false);

            return true;
        }
    }
}
