namespace Backend.Abstractions.DataModel;

/// <summary>
/// A row that keeps when it was last changed.
/// </summary>
public interface IHasLastModifiedDate
{
}
