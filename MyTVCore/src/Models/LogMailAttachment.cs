/*
 * Pairs an attachment's MIME type with its file path, both set through write-only properties.
 */
namespace MyTV.Core.Models
{
    public class LogMailAttachment
    {
        private string mimeType;
        private string attachmentFilePath;

        public string MimeType { set => mimeType = value; }
        public string AttachmentFilePath { set => attachmentFilePath = value; }
    }
}
