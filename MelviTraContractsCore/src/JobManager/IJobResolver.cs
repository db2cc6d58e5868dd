using System.Collections.Generic;
using MelviTra.ServiceModel.Core.Enums;

namespace MelviTra.Contracts.Core.JobManager
{
    /// <summary>
    /// Knows every job of the app.
    /// </summary>
    public interface IJobResolver
    {
        IJob Get(string identifier);
        IEnumerable<IJob> GetByType(JobType jobType, string identifier = null);
    }
}
