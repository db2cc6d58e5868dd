namespace MelviTra.Contracts.Core.JobManager
{
    /// <summary>
    /// Runs the jobs the resolver knows, as the platform allows.
    /// </summary>
    public interface IJobManager
    {
        /// <summary>
        /// Called once at start: runs the start-up jobs and registers the scheduled ones.
        /// </summary>
        void Register();

        /// <summary>
        /// Schedules the scheduled jobs to run from their earliest begin date.
        /// </summary>
        void ScheduleBackground();
    }
}
