namespace Backend.Abstractions.DataModel;

/// <summary>
/// A row that keeps when it was created.
/// </summary>
public interface IHasCreatedDate
{
}
