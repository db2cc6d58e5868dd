/*
 * Implements the shared IJobManager contract for Apple platforms, where background work arrives as
 * BackgroundTasks BGTask objects; the constructor receives a job resolver and a logger and keeps
 * both for the instance's lifetime.
 */
using MelviTra.Contracts.Core.JobManager;
using BackgroundTasks;
using Foundation;
using Microsoft.Extensions.Logging;
using UIKit;
using ApplePlatform = global::Foundation.NSOperationQueue;

namespace MelviTra.JobManager.Apple
{
    public class JobManager : IJobManager
    {
        /// <summary>
        /// Set once by the constructor and readonly afterwards, so every call on this instance sees
        /// the same resolver.
        /// </summary>
        private readonly IJobResolver jobResolver;
        private readonly ILogger<JobManager> logger;

        /// <summary>
        /// NoInlining keeps the constructor its own frame in stack traces and profiles.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JobManager(IJobResolver jobResolver, ILogger<JobManager> logger)
        {
            this.jobResolver = jobResolver;
            this.logger = logger;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ScheduleBackground()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Register()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleJob(BGTask task)
        {
        }
    }
}
