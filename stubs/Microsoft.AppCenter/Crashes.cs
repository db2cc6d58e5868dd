// Stand-in for Microsoft.AppCenter.Crashes, written from MyTV's calls: the crash reporting
// service. Each tracked error, with its properties and attachments, is kept in SentReports as
// the service would have received it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorAttachmentLog
    {
        public byte[] Data { get; private set; }
        public string FileName { get; private set; }
        public string ContentType { get; private set; }

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string filename, string contentType) =>
            new ErrorAttachmentLog { Data = data, FileName = filename, ContentType = contentType };
    }

    public class ErrorReport
    {
        public Exception Exception { get; set; }
        public IDictionary<string, string> Properties { get; set; }
        public IReadOnlyList<ErrorAttachmentLog> Attachments { get; set; }
    }

    public static class Crashes
    {
        private static readonly ConcurrentQueue<ErrorReport> sent = new ConcurrentQueue<ErrorReport>();

        /// <summary>
        /// Every report sent, oldest first.
        /// </summary>
        public static IReadOnlyCollection<ErrorReport> SentReports => sent;

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments) =>
            sent.Enqueue(new ErrorReport { Exception = exception, Properties = properties, Attachments = attachments });
    }
}
