namespace MelviTra.ServiceModel.Core.Enums
{
    /// <summary>
    /// Foreground is the zero value, so an unset JobType means Foreground.
    /// </summary>
    public enum JobType
    {
        Foreground,
        Background
    }
}
