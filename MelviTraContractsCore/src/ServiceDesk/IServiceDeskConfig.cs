namespace MelviTra.Contracts.Core.ServiceDesk
{
    /// <summary>
    /// Where the help desk is, the account it is reached with, and the desk and request type new
    /// requests are raised in.
    /// </summary>
    public interface IServiceDeskConfig
    {
        string ServiceDeskId { get; }
        string ServiceDeskUrl { get; }
        string ServiceDeskUsername { get; }
        string ServiceDeskPassword { get; }
        string TechnicalSupportRequestTypeId { get; }
    }
}
