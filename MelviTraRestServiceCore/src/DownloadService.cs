/*
 * Streams one URL into a local file while reporting bytes received through a StreamProgress built
 * from the optional IDownloadProgress. It waits only for the response headers, checks the declared
 * length against free storage, copies the body in fixed-size chunks, logs size, time and
 * throughput, and returns the destination path. HTTP failures, a storage shortage and thrown
 * cancellation all surface as exceptions to the caller, such as Start in DownloadManager.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Contracts;
using Microsoft.Extensions.Logging;

namespace MelviTra.RestService.Core
{
    public class DownloadService : IDownloadService
    {
        /// <summary>
        /// One HttpClient per DownloadService, reused by every download it runs.
        /// </summary>
        private readonly HttpClient httpClient;
        private readonly IFileSystem fileSystem;
        private readonly ILogger<DownloadService> logger;

        public DownloadService(IFileSystem fileSystem, ILogger<DownloadService> logger)
        {
            this.httpClient = new HttpClient();
            this.fileSystem = fileSystem;
            this.logger = logger;
        }

        public async Task<string> DownloadFileAsync(
            string url,
            IDownloadProgress progress = null,
            CancellationToken cancellationToken = new CancellationToken(),
            // @param destinationFilePath: including directory path + fileName
            string destinationFilePath = null
        )
        {
            // With no explicit destination, the file system derives the path from the URL.
            destinationFilePath ??= fileSystem.GetDestinationFilePath(url);
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            logger.LogTrace($"Start Downloading: {url}");
            // ResponseHeadersRead returns once the headers arrive, so Content-Length can be
            // checked before the body is read. The using disposes the response after the file is
            // written.
            using var response = await httpClient
                .GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                .ConfigureAwait(false);
            // A non-success status throws HttpRequestException here, before any file is created.
            response.EnsureSuccessStatusCode();

            // Null when the server sends no Content-Length.
            var totalBytes = response.Content.Headers.ContentLength;
            var streamProgress = new StreamProgress(totalBytes, progress);
            var allowToContinue = true;

            using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
            {
                // A lifted comparison with null is false, so an unknown length skips the storage
                // check.
                if (totalBytes > 0 && !fileSystem.IsFilesystemAvailable(totalBytes))
                {
                    // Stop downloading because device's storage is full

                    allowToContinue = false;
                    logger.LogError("[Disk Full] Cancel downloading " + url);
                    // A storage shortage is reported as OutOfMemoryException, and no file has been
                    // created yet.
                    throw new OutOfMemoryException();
                }

                if (allowToContinue)
                {
                    // File.Create creates the file at the path, or overwrites it if it already
                    // exists.
                    using var fileStream = File.Create(destinationFilePath);

                    // Using a flow control pattern to download a file
                    var shouldMove = true;
                    var bytesRead = 0;
                    var buffer = new byte[7168]; // 7KB
                    long receivedBytes = 0;

                    // Example for a 20000-byte body: reports 0 first, then 7168, 14336 and 20000
                    // as chunks of 7168, 7168 and 5664 bytes land.
                    streamProgress.Report(receivedBytes);

                    do
                    {
                        bytesRead = await stream
                            .ReadAsync(buffer, 0, buffer.Length, cancellationToken)
                            .ConfigureAwait(false);
                        // Zero bytes from ReadAsync means the body has ended.
                        if (bytesRead == 0)
                        {
                            shouldMove = false;
                            break;
                        }

                        await fileStream
                            .WriteAsync(buffer, 0, bytesRead, cancellationToken)
                            .ConfigureAwait(false);

                        // If ReadAsync or WriteAsync did not throw on cancellation, the loop ends
                        // after this chunk is counted. The method then returns the path of a
                        // partly written file without throwing.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            shouldMove = false;
                        }

                        receivedBytes += bytesRead;

                        // Report download progress
                        streamProgress.Report(receivedBytes);
                    } while (shouldMove);

                    stopWatch.Stop();
                    // Multiplying by 0.000000953674316 is the same as dividing by 1048576, and the
                    // rate is megabytes per second times 8. For example, 10485760 bytes in 2 s
                    // logs 10 MB and 40 Mbps. Both values are null when the length is unknown.
                    logger.LogTrace(
                        "finish to Download [{0}] {1}MB elapsed {2}s {3}Mbps",
                        url,
                        totalBytes * 0.000000953674316,
                        stopWatch.ElapsedMilliseconds * 0.001,
                        (totalBytes * 0.000000953674316)
                        / (stopWatch.ElapsedMilliseconds * 0.001)
                        * 8
                    );
                }
            }

            return destinationFilePath;
        }
    }
}
