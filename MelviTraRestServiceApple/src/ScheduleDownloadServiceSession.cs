/*
 * Reuses the base session setup but overrides the session identifier with this type's full name.
 */
namespace MelviTra.RestService.Apple
{
    using MelviTra.Contracts.Apple;
    using MelviTra.Contracts.Core.RestService;
    using UIKit;

    public class ScheduleDownloadServiceSession : DownloadServiceSession, IScheduleDownloadServiceSession
    {
        public override string SessionIdentifier { get; } = typeof(ScheduleDownloadServiceSession).FullName;
    }
}
