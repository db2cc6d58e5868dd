/*
 * Checks whether a stream or a file holds M3U content, answering true or false asynchronously.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.RestService.Contracts
{
  public interface IM3UValidator
  {
    Task<bool> ValidateAsync(Stream stream, bool leaveOpen = false, CancellationToken token = default);
    Task<bool> ValidateAsync(string filePath, CancellationToken token = default);
  }
}
