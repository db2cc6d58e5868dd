namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// A client of a REST backend.
    /// </summary>
    public interface IRestService
    {
    }
}
