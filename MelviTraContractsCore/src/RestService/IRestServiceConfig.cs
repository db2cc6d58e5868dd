namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// Where a REST backend is and how to talk to it.
    /// </summary>
    public interface IRestServiceConfig
    {
        /// <summary>
        /// The backend's root address; a call's path is added to it.
        /// </summary>
        string BaseUrl { get; }

        /// <summary>
        /// The media type of a request's body.
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// The credentials of the Basic Authorization header.
        /// </summary>
        string BasicAuth { get; }
    }
}
