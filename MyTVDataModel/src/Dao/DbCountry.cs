/*
 * Maps one country row: a required Code of up to 8 characters, plus a display name and a name of
 * up to 50 each.
 */
using MelviTra.Contracts.Core.DataModel;
using MyTV.ServiceModel.Contracts;
using SQLite;
using System;

namespace MyTV.DataModel.Dao
{
    [Table(nameof(DbCountry))]
    public class DbCountry : IDataAccessObject, IHasLastModifiedDate
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        [NotNull]
        [MaxLength(8)]
        public string Code { get; set; }
        [NotNull]
        [MaxLength(50)]
        public string DisplayName { get; set; }
        /// <summary>
        /// Name, not Code, is unique, so two rows may share a Code but never a Name.
        /// </summary>
        [NotNull]
        [MaxLength(50)]
        [Unique]
        public string Name { get; set; }
        public DateTime? LastModifiedDate { get; set; }
    }
}
