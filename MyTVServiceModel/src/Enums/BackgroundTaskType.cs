/*
 * Two kinds of background task; ProgrammeUpdate is 0 and default.
 */
namespace MyTV.ServiceModel.Enums
{
    public enum BackgroundTaskType
    {
        ProgrammeUpdate,
        ProgrammeSectionUpdate
    }
}
