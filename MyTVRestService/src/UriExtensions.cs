using System;
using HeyRed.Mime;

namespace MyTV.RestService
{
  public static class UriExtensions
  {
    /// <summary>
    /// The MIME type of the address's file name extension, application/octet-stream when it has
    /// none that is known.
    /// </summary>
    public static string GetMimeType(this Uri uri)
    {
      return MimeTypesMap.GetMimeType(uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString);
    }
  }
}
