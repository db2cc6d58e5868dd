using System;
using System.Threading.Tasks;

namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// The phone's background download session for downloads that start at a given time.
    /// </summary>
    public interface IScheduleBackgroundDownloadManager
    {
        Task ScheduleDownloadAsync(Guid id, string url, string fileName, DateTime startTime);
    }
}
