using System;
using MelviTra.Contracts.Core.RestService;
using MelviTra.Extensions;
using MyTV.Resources;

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

    public int MaxResponseContentBufferSize { get; }
    public TimeSpan RequestTimeout { get; }
    public int MaxRetryCountForUnauthorizedRequest { get; }
    public string ContentType { get; }
    public string BasicAuth { get; }
  }
}
