/*
 * Maps one URI to zero or more URIs to be treated as M3U playlist sources.
 */
using System;
using System.Collections.Generic;

namespace MyTV.RestService.Contracts
{
  public interface IM3UResolver
  {
    IEnumerable<Uri> Resolve(Uri uri);
  }
}
