/*
 * Marks an entity as locked by storing its EntityUrn once; the row holds nothing more.
 */
using MelviTra.Contracts.Core.DataModel;
using SQLite;
using System;

namespace MyTV.DataModel.Dao
{
    [Table(nameof(DbLockedItem))]
    public class DbLockedItem : IDataAccessObject
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        [Indexed(Name = "LockedItem_EntityUrn_Index", Unique = true)]
        [Unique]
        public string EntityUrn { get; set; }
    }
}
