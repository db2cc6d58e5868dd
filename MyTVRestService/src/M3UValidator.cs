/*
 * Decides whether content is M3U by reading only its first line and comparing it with the M3U
 * header marker. The stream overload does the work, and the file overload opens the file and hands
 * it on.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Extensions;
using Microsoft.Extensions.Logging;
using MyTV.RestService.Contracts;

namespace MyTV.RestService
{
  public class M3UValidator : IM3UValidator
  {
    const string ExtM3U = "#EXTM3U";
    readonly ILogger<M3UValidator> logger;

    public M3UValidator(ILogger<M3UValidator> logger)
    {
      this.logger = logger;
    }

    public async Task<bool> ValidateAsync(Stream stream, bool leaveOpen = false, CancellationToken token = default)
    {
      // leaveOpen is passed to the reader, so disposing the reader at the end of the method also
      // closes the caller's stream unless leaveOpen is true.
      using var reader = new StreamReader(stream, Encoding.UTF8, false, 1024, leaveOpen);
      
      // ReadLineAsync gives null on an empty stream, which is why Trim goes through IfNotNull
      // below.
      var read = await reader.ReadLineAsync().ConfigureAwait(false);

      // The line is trimmed and compared without regard to case, so " #extm3u " passes while
      // anything after the marker on the same line fails.
      if (ExtM3U.EqualsIgnoreCase(read.IfNotNull(x => x.Trim())))
        return true;
      
      logger.LogDebug($"Invalid M3U content. Expected '{ExtM3U}, '{read}' found");
      
      return false;
    }

    public Task<bool> ValidateAsync(string filePath, CancellationToken token = default)
    {
      // leaveOpen is false here, so the reader disposes the FileStream this overload opened.
      return ValidateAsync(File.OpenRead(filePath), false, token);
    }
  }
}
