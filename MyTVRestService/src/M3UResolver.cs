/*
 * Accepts a URI as an M3U source only when the MIME type derived from it is one of six known
 * playlist media types; any other URI yields an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyTV.RestService.Contracts;

namespace MyTV.RestService
{
  public class M3UResolver : IM3UResolver
  {
    static readonly HashSet<string> KnownTypes = new[]
                                                 {
                                                   MediaTypes.Application.XMpegUrl, MediaTypes.Application.MpegUrl, MediaTypes.Audio.XMpegUrl, MediaTypes.Audio.MpegUrl, MediaTypes.Text.HtmlM3U, MediaTypes.Text.PlainM3U
                                                 }
      .ToHashSet();

    public IEnumerable<Uri> Resolve(Uri uri)
    {
      // Resolve is an iterator, so this check runs when the result is first enumerated, not when
      // Resolve is called.
      if (!KnownTypes.Contains(uri.GetMimeType()))
        yield break;

      yield return uri;
    }
  }
}
