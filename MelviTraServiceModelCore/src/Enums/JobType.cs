namespace MelviTra.ServiceModel.Core.Enums
{
    /// <summary>
    /// Foreground is the zero value, so an unset JobType means Foreground.
    /// </summary>
    public enum JobType
    {
        Foreground,
        Background,

        /// <summary>
        /// Runs once at start, in ExecutionOrder.
        /// </summary>
        Direct,

        /// <summary>
        /// Runs on a schedule, from its EarliestBeginDate on.
        /// </summary>
        Scheduled,

        /// <summary>
        /// Runs again and again while the app's process lives.
        /// </summary>
        ReccuringInProcess
    }
}
