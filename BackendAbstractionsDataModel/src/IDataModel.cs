namespace Backend.Abstractions.DataModel;

/// <summary>
/// Marks a class as a row of the backend's data model.
/// </summary>
public interface IDataModel
{
}
