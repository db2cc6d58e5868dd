// Stand-in for JiraServiceDesk.Net's models: the ones MelviTra's JiraServiceDesk sends and reads.
using System.Collections.Generic;

namespace JiraServiceDesk.Net.Models.Objects
{
    /// <summary>
    /// A file's bytes, uploaded before the request it goes with exists.
    /// </summary>
    public class PutBlob
    {
        public byte[] Contents { get; set; }
    }
}

namespace JiraServiceDesk.Net.Models.ServiceDesk
{
    /// <summary>
    /// A new request: the desk and request type it goes to, and what the customer wrote.
    /// </summary>
    public class CustomerInfo
    {
        public string ServiceDeskId { get; set; }
        public string RequestTypeId { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string RaiseOnBehalfOf { get; set; }
    }
}

namespace JiraServiceDesk.Net.Models.Request
{
    /// <summary>
    /// A request the desk created.
    /// </summary>
    public class CustomerRequest
    {
        public string IssueKey { get; set; }
    }
}

namespace JiraServiceDesk.Net.Models.Attachment
{
    /// <summary>
    /// An uploaded file not yet attached to a request.
    /// </summary>
    public class TemporaryAttachment
    {
        public string TemporaryAttachmentId { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>
    /// Attaches uploaded files to a request, with a comment.
    /// </summary>
    public class PermanentAttachment
    {
        public string Comment { get; set; }
        public bool InternalToSagent { get; set; }
        public TemporaryAttachment[] TemporaryAttachments { get; set; }
    }

    /// <summary>
    /// A file attached to a request: its name and where the desk keeps it.
    /// </summary>
    public class Attachment
    {
        public string Filename { get; set; }
        public string ActualFile { get; set; }
    }

    /// <summary>
    /// The files the desk attached; invalid when it attached none of those asked for.
    /// </summary>
    public class AttachmentResult
    {
        public List<Attachment> PermanentAttachments { get; set; }

        public int Requested { get; set; }

        public bool IsInvalid() => this.PermanentAttachments == null || this.PermanentAttachments.Count != this.Requested;
    }
}
