using System;
using System.Threading;
using System.Threading.Tasks;

namespace MelviTra.ServiceModel.Core
{
    public sealed class QueueJob
    {
        Guid? _id;
        Task _task;
        string _name;

        public Guid? Id { set => _id = value; }

        /// <summary>
        /// The task is only stored. It is neither started nor awaited here.
        /// </summary>
        public Task Task { set => _task = value; }

        public string Name { get => _name; set => _name = value; }

        /// <summary>
        /// The work the processor runs, given the token the job was queued with.
        /// </summary>
        public Func<CancellationToken, Task> Work { get; set; }

        public CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Called with CompletionData once Work has finished.
        /// </summary>
        public Action<object> OnCompleted { get; set; }

        public object CompletionData { get; set; }

        /// <summary>
        /// Called with the exception when Work fails.
        /// </summary>
        public Action<Exception> OnFail { get; set; }
    }
}
