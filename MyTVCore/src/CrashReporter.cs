/*
 * Sends a handled exception to App Center Crashes along with the app's trace files. ReportAsync
 * attaches trace.txt as plain text when it has content. It then zips any extra trace.txt.* files
 * into a temporary archive, attaches the archive's bytes and deletes it afterwards. The error is
 * tagged with the device id and model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.Contracts.Core.Zipper;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.Logging;
using MyTV.Core.Contracts;

namespace MyTV.Core
{
    public class CrashReporter : ICrashReporter
    {
        private readonly ILogger<CrashReporter> logger;
        private readonly IDeviceInfo deviceInfo;
        private readonly IFileSystem fileSystem;
        private readonly IZipper zipper;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CrashReporter(ILogger<CrashReporter> logger, IDeviceInfo deviceInfo, IFileSystem fileSystem,
            IZipper zipper)
        {
            this.logger = logger;
            this.deviceInfo = deviceInfo;
            this.fileSystem = fileSystem;
            this.zipper = zipper;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task ReportAsync(string message, Exception ex)
        {
            var attachments = new List<ErrorAttachmentLog>();

            // add the main trace file     
            var traceFilePath = fileSystem.GetFilePath("trace.txt");
            var traceFileBytes = await this.fileSystem.ReadFileAsBytesAsync(traceFilePath);
            // An empty trace file adds no attachment rather than an empty one.
            if (traceFileBytes.Length > 0)
            {
                var traceFile =
                    ErrorAttachmentLog.AttachmentWithBinary(traceFileBytes, "trace.txt", "text/plain");
                attachments.Add(traceFile);
            }

            // attach any additional trace files
            string filesDirectory = this.fileSystem.BaseDirectory;
            // Files named like trace.txt.1 match this pattern; they are gathered from the base
            // directory, not from Documents.
            var files = await this.fileSystem.GetFilesAsync(filesDirectory, "trace.txt.*");

            // if there are any, then zip them all up and add that
            if (files.Count > 0)
            {
                // The archive is written under Documents as traceArchive.zip but attached under
                // the name traceDirectory.zip.
                var destinationFile = this.fileSystem.Instance.CombinePath("Documents", "traceArchive.zip");
                try
                {
                    // If zipping or reading the archive throws, the report still goes out with
                    // whatever was attached before.
                    await this.zipper.CreateZipFromFiles(files, destinationFile);
                    var bytes = await this.fileSystem.ReadFileAsBytesAsync(destinationFile);
                    var traceFile =
                        ErrorAttachmentLog.AttachmentWithBinary(bytes, "traceDirectory.zip", "application/zip");
                    attachments.Add(traceFile);
                }
                catch (Exception e)
                {
                }
                finally
                {
                    // give back the space    
                    if (await fileSystem.IsFileExistsAsync(destinationFile)) await fileSystem.DeleteFileAsync(destinationFile);
                }
            }

            this.logger.LogInformation("Reporting Crash.");
            // All attachments collected above go with the exception; the dictionary adds the
            // device id and model as properties.
            Crashes.TrackError(ex, new Dictionary<string, string> {{"Id", deviceInfo.Id}, {"Product", deviceInfo.Model}},
                attachments.ToArray());
        }
    }
}
