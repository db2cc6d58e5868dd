namespace MyTV.ServiceModel.Enums
{
    /// <summary>
    /// Values are implicit (0, 1, 2, ...) and Idle is the default. Reordering changes stored numbers.
    /// </summary>
    public enum BackgroundTaskState
    {
        Idle,
        Running,
        Error,
        None,
        Starting,
        Downloading,
        Updating,
        Completed
    }
}
