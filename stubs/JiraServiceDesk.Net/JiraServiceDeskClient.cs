// Stand-in for JiraServiceDesk.Net's client and for the service desk server behind it: the
// server's address is a folder, and each request is filed in a folder of its own, named by its
// issue key, with request.json and the files attached to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using JiraServiceDesk.Net.Models.Attachment;
using JiraServiceDesk.Net.Models.Objects;
using JiraServiceDesk.Net.Models.Request;
using JiraServiceDesk.Net.Models.ServiceDesk;

namespace JiraServiceDesk.Net
{
    /// <summary>
    /// Files help desk requests on disk instead of posting them to the service desk REST API. The
    /// URL's local path is the root, and each upload waits in its own folder under uploads. Each
    /// request gets a numbered folder holding request.json, and attaching moves the uploads into
    /// it.
    /// </summary>
    public class JiraServiceDeskClient
    {
        public JiraServiceDeskClient(string url, string username, string password)
        {
            var root = new Uri(url).LocalPath;
            Directory.CreateDirectory(root);
            this.User = new UserClient(Path.Combine(root, "uploads"));
            this.ServiceDesk = new ServiceDeskClient(root, username);
            this.Request = new RequestClient(root, Path.Combine(root, "uploads"));
        }

        public UserClient User { get; }

        public ServiceDeskClient ServiceDesk { get; }

        public RequestClient Request { get; }
    }

    public class UserClient
    {
        private readonly string uploads;

        public UserClient(string uploads)
        {
            this.uploads = uploads;
        }

        /// <summary>
        /// Keeps the file under a new temporary id until a request takes it.
        /// </summary>
        public async Task<TemporaryAttachment> PutAsync(string fileName, PutBlob blob, CancellationToken token)
        {
            var id = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(this.uploads, id));
            await File.WriteAllBytesAsync(Path.Combine(this.uploads, id, fileName), blob.Contents, token);
            return new TemporaryAttachment { TemporaryAttachmentId = id, FileName = fileName };
        }
    }

    public class ServiceDeskClient
    {
        private static readonly object Lock = new object();
        private readonly string root;
        private readonly string username;

        public ServiceDeskClient(string root, string username)
        {
            this.root = root;
            this.username = username;
        }

        /// <summary>
        /// Files the request as {ServiceDeskId}-{n}, n counting the desk's requests from 1.
        /// </summary>
        public async Task<CustomerRequest> PostAsync(CustomerInfo info, CancellationToken token)
        {
            string folder;
            string issueKey;
            lock (Lock)
            {
                // The number comes from counting the desk's existing folders, so with MYTV-1 and
                // MYTV-2 present the next key is MYTV-3. The static lock stops two posts in this
                // process from taking the same number.
                var number = Directory.GetDirectories(this.root, info.ServiceDeskId + "-*").Length + 1;
                issueKey = $"{info.ServiceDeskId}-{number}";
                folder = Path.Combine(this.root, issueKey);
                Directory.CreateDirectory(folder);
            }

            var request = new Dictionary<string, string>
            {
                ["issueKey"] = issueKey,
                ["serviceDeskId"] = info.ServiceDeskId,
                ["requestTypeId"] = info.RequestTypeId,
                ["summary"] = info.Summary,
                ["description"] = info.Description,
                ["raiseOnBehalfOf"] = info.RaiseOnBehalfOf,
                ["reporter"] = this.username
            };
            await File.WriteAllTextAsync(Path.Combine(folder, "request.json"), JsonSerializer.Serialize(request), token);
            return new CustomerRequest { IssueKey = issueKey };
        }
    }

    public class RequestClient
    {
        public RequestClient(string root, string uploads)
        {
            this.Attachments = new AttachmentsClient(root, uploads);
        }

        public AttachmentsClient Attachments { get; }
    }

    public class AttachmentsClient
    {
        private readonly string root;
        private readonly string uploads;

        public AttachmentsClient(string root, string uploads)
        {
            this.root = root;
            this.uploads = uploads;
        }

        /// <summary>
        /// Moves the uploaded files into the request's folder; an unknown issue or upload is not
        /// attached.
        /// </summary>
        public async Task<AttachmentResult> PostAsync(string issueKey, PermanentAttachment attachment, CancellationToken token)
        {
            var folder = Path.Combine(this.root, issueKey);
            var attached = new List<Attachment>();
            foreach (var temporary in attachment.TemporaryAttachments)
            {
                var upload = Path.Combine(this.uploads, temporary.TemporaryAttachmentId, temporary.FileName);
                if (!Directory.Exists(folder) || !File.Exists(upload))
                {
                    continue;
                }

                var actualFile = Path.Combine(folder, temporary.FileName);
                // A file of the same name already in the request folder is overwritten.
                File.Move(upload, actualFile, true);
                Directory.Delete(Path.GetDirectoryName(upload));
                attached.Add(new Attachment { Filename = temporary.FileName, ActualFile = actualFile });
            }

            if (attached.Count > 0)
            {
                await File.WriteAllTextAsync(Path.Combine(folder, "comment.txt"), attachment.Comment, token);
            }

            return new AttachmentResult { PermanentAttachments = attached, Requested = attachment.TemporaryAttachments.Length };
        }

        public Task DeleteAsync(string issueKey, string actualFile, CancellationToken token)
        {
            File.Delete(actualFile);
            return Task.CompletedTask;
        }
    }
}
