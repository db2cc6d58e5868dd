using MyTV.Backend.Enums;

namespace MyTV.Backend.DataModel.Contracts;

/// <summary>
/// Status has a setter, so every implementer's status must be writable.
/// </summary>
public interface IHasProcessStatus
{
    /// <summary>
    /// Gets the actual processing status
    /// </summary>
    ProcessStatus Status { get; set; }
}
