using System;

namespace MelviTra.Contracts.Core.DataModel
{
    /// <summary>
    /// A stored row: one table a class, keyed by its Id.
    /// </summary>
    public interface IDataAccessObject
    {
        Guid Id { get; set; }
    }
}
