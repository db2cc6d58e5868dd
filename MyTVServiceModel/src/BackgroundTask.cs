/*
 * A plain record for a background task: its type, its current state, an optional last modified
 * date and the URN of the entity it concerns. Since it has no DataContract, none of its members
 * are limited by data-member attributes.
 */
using System;
using MyTV.ServiceModel.Enums;

namespace MyTV.ServiceModel
{
    // B - BACKGROUND TASK
    // -----------------------

    public class BackgroundTask : BaseServiceModel
    {
        // F - FIELDS
        // -----------------------

        private BackgroundTaskType _backgroundTaskType;
        private BackgroundTaskState _backgroundTaskState;
        private DateTime? _lastModifiedDate;
        /// <summary>
        /// The entity is named by a URN string here, not by an EntityUrn object.
        /// </summary>
        private string _entityUrn;

        // P - PROPERTIES
        // -----------------------

        public BackgroundTaskType BackgroundTaskType { get => _backgroundTaskType; set => _backgroundTaskType = value; }

        public BackgroundTaskState BackgroundTaskState { get => _backgroundTaskState; set => _backgroundTaskState = value; }

        public DateTime? LastModifiedDate { get => _lastModifiedDate; set => _lastModifiedDate = value; }

        public string EntityUrn { get => _entityUrn; set => _entityUrn = value; }
    }
}
