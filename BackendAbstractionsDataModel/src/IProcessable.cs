namespace Backend.Abstractions.DataModel;

/// <summary>
/// Marks a row that a background process works on.
/// </summary>
public interface IProcessable
{
}
