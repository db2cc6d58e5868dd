/*
 * Checks the crash reporter through a started app host. Two rolled trace files are first seeded in
 * the data folder. A reported exception must then reach Crashes.SentReports with the live trace as
 * text and the rolled files zipped, and no archive may be left in the Documents folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using MyTV.Core.Contracts;
using Xunit;

namespace MyTV.Tests
{
    public class CrashReportTests
    {
        [Fact]
        public async Task ReportCarriesTraceAndZippedRolledTraces()
        {
            using var host = await AppHost.StartAsync();
            var folder = host.Setup.DataFolder;
            // The numbered suffixes make these the rolled-over traces that the report is expected
            // to bundle into traceDirectory.zip.
            File.WriteAllText(Path.Combine(folder, "trace.txt.1"), "older");
            File.WriteAllText(Path.Combine(folder, "trace.txt.2"), "oldest");
            var exception = new InvalidOperationException("boom");

            await host.Resolve<ICrashReporter>().ReportAsync("crash", exception);

            var report = Crashes.SentReports.Single(r => r.Exception == exception);
            // Attachment order matters: index 0 is read as UTF-8 trace text and index 1 as the
            // zip.
            Assert.Equal(new[] { "trace.txt", "traceDirectory.zip" }, report.Attachments.Select(a => a.FileName));
            Assert.Contains("[INF] Realtime connection", System.Text.Encoding.UTF8.GetString(report.Attachments[0].Data));
            using var zip = new ZipArchive(new MemoryStream(report.Attachments[1].Data));
            Assert.Equal(new[] { "trace.txt.1", "trace.txt.2" }, zip.Entries.Select(e => e.Name).OrderBy(n => n));
            Assert.False(File.Exists(Path.Combine(folder, "Documents", "traceArchive.zip")));
            Assert.NotEmpty(report.Properties["Id"]);
        }
    }
}
