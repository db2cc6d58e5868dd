using System;
using MelviTra.Contracts.Core.DataModel;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;
using SQLite;

namespace MyTV.DataModel.Dao
{
    /// <summary>
    /// A setting (settings of how the application should behave)
    /// </summary>
    [Table("DbSetting")]
    public class DbSetting : IDataAccessObject, IHasLastModifiedDate
    {
        /// <summary>
        /// The unique identifier of the setting
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }

        /// <summary>
        /// The setting data
        /// </summary>
        [NotNull]
        public string SettingData { get; set; }

        /// <summary>
        /// The type of the setting
        /// </summary>
        [NotNull]
        [Unique]
        public SettingType SettingType { get; set; }

        /// <summary>
        /// The date the setting was last modified
        /// </summary>
        [NotNull]
        public DateTime? LastModifiedDate { get; set; }
    }
}
