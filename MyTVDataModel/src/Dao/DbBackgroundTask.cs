/*
 * Maps one background task row: its type, its state and when it last changed, keyed by a Guid,
 * with an indexed EntityUrn for finding the tasks of one entity.
 */
using MelviTra.Contracts.Core.DataModel;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;
using SQLite;
using System;

namespace MyTV.DataModel.Dao
{
    [Table(nameof(DbBackgroundTask))]
    public class DbBackgroundTask : IDataAccessObject, IHasLastModifiedDate
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        [NotNull]
        public BackgroundTaskType BackgroundTaskType { get; set; }
        [NotNull]
        public BackgroundTaskState BackgroundTaskState { get; set; }
        [NotNull]
        public DateTime? LastModifiedDate { get; set; }
        /// <summary>
        /// Not unique, so several tasks may share one EntityUrn.
        /// </summary>
        [Indexed(Name = "BackgroundTask_EntityUrn_Index")]
        public string EntityUrn { get; set; }
    }
}
