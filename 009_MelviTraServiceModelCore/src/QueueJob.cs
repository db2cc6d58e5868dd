using System;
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

        public string Name { set => _name = value; }
    }
}
