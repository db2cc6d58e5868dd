// Stand-in for the phone's job manager (MelviTraJobManagerApple's JobManager over iOS background tasks): runs the
// start-up jobs one after another, in their order, and the scheduled ones on timers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;

namespace MyTV.Host
{
    public class HostJobManager : IJobManager, IDisposable
    {
        /// <summary>
        /// How often a scheduled job runs again: the shortest interval iOS grants a background
        /// refresh.
        /// </summary>
        public static readonly TimeSpan RepeatInterval = TimeSpan.FromMinutes(15);

        private readonly IJobResolver jobResolver;
        private readonly ILogger<HostJobManager> logger;
        private readonly List<Timer> timers = new List<Timer>();

        public HostJobManager(IJobResolver jobResolver, ILogger<HostJobManager> logger)
        {
            this.jobResolver = jobResolver;
            this.logger = logger;
        }

        public void Register()
        {
            foreach (var job in this.jobResolver.GetByType(JobType.Direct).Where(j => j.Enabled).OrderBy(j => j.ExecutionOrder))
            {
                this.Run(job);
            }

            this.ScheduleBackground();
        }

        public void ScheduleBackground()
        {
            lock (this.timers)
            {
                this.timers.ForEach(t => t.Dispose());
                this.timers.Clear();
                // The jobs that recur in the app's process run on timers as well.
                foreach (var job in this.jobResolver.GetByType(JobType.Scheduled).Concat(this.jobResolver.GetByType(JobType.ReccuringInProcess)).Where(j => j.Enabled))
                {
                    var due = (job.EarliestBeginDate ?? DateTime.UtcNow) - DateTime.UtcNow;
                    this.timers.Add(new Timer(_ => this.Run(job), null, due < TimeSpan.Zero ? TimeSpan.Zero : due, RepeatInterval));
                }
            }
        }

        /// <summary>
        /// Stops the scheduled jobs' timers, as the phone does when the app is gone.
        /// </summary>
        public void Dispose()
        {
            lock (this.timers)
            {
                this.timers.ForEach(t => t.Dispose());
                this.timers.Clear();
            }
        }

        /// <summary>
        /// A job that fails is logged, and the others still run.
        /// </summary>
        private void Run(IJob job)
        {
            try
            {
                var completed = job.RunAsync().GetAwaiter().GetResult();
                this.logger.LogInformation("Job {Identifier} ran: {Completed}", job.Identifier, completed);
            }
            catch (Exception e)
            {
                this.logger.LogError(e, "Job {Identifier} failed", job.Identifier);
            }
        }
    }
}
