using System.Threading.Tasks;

namespace MelviTra.ServiceModel.Core
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets a task run on without being awaited; a fault it ends with is observed, so it is
        /// not raised again when the task is collected.
        /// </summary>
        public static void Ignore(this Task task) =>
            task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
    }
}
