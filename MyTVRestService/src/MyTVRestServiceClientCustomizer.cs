/*
 * Prepares the HTTP client used for backend calls by adding a product User-Agent built from the
 * app version and a Basic Authorization header taken from the REST configuration. Both are default
 * headers, so they go out with every request sent through that client.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using MelviTra.Contracts.Core.AppInfo;
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.Contracts.Core.RestService;

namespace MyTV.RestService
{
  public class MyTVRestServiceClientCustomizer : IRestServiceHttpClientCustomizer
  {
    readonly IRestServiceConfig restServiceConfig;
    readonly IAppInfo appInfo;
    readonly IDeviceInfo deviceInfo;

    public MyTVRestServiceClientCustomizer(IRestServiceConfig restServiceConfig, IAppInfo appInfo, IDeviceInfo deviceInfo)
    {
      this.restServiceConfig = restServiceConfig;
      this.appInfo = appInfo;
      this.deviceInfo = deviceInfo;
    }

    public void CustomizeHttpClient(HttpClient client)
    {
#pragma warning disable 618
      client.DefaultRequestHeaders.UserAgent.Add(new ProductInfoHeaderValue("TvBridgeV2", appInfo.Version.Value));
#pragma warning restore 618
      // Assigning Authorization replaces any earlier value, and the configured string is sent as
      // the credentials unchanged.
      client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", restServiceConfig.BasicAuth);
    }
  }
}
