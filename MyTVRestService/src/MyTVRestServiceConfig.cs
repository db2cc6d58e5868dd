using System;
using MelviTra.Contracts.Core.RestService;
using MelviTra.Extensions;

namespace MyTV.RestService
{
  /// <summary>
  /// Settings for the shared rest layer: buffer limit, timeout, retries after an unauthorized
  /// reply, content type and the Authorization value.
  /// </summary>
  public class MyTVRestServiceConfig : IRestServiceConfig
  {
    readonly string userName;
    readonly string password;

    /// <summary>
    /// apiRoot is the backend's root address (the API root setting), without a trailing slash.
    /// </summary>
    public MyTVRestServiceConfig(string apiRoot)
    {
      BaseUrl = apiRoot;
      ContentType = MediaTypes.Application.Json;
    }

    public string BaseUrl { get; }
    public int MaxResponseContentBufferSize { get; }
    public TimeSpan RequestTimeout { get; }
    public int MaxRetryCountForUnauthorizedRequest { get; }
    public string ContentType { get; }
    public string BasicAuth { get; }
  }
}
