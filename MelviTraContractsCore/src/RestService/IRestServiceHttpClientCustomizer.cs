using System.Net.Http;

namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// Sets what every request of an app carries (User-Agent, Authorization) on a new client.
    /// </summary>
    public interface IRestServiceHttpClientCustomizer
    {
        void CustomizeHttpClient(HttpClient client);
    }
}
