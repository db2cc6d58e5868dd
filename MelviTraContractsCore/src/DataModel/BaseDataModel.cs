namespace MelviTra.Contracts.Core.DataModel
{
    /// <summary>
    /// Base of the data model's commands.
    /// </summary>
    public abstract class BaseDataModel
    {
    }
}
