/*
 * Opens a service desk request with a zipped copy of the device's source file attached.
 * CreateRequestAsync reads the file at the device's source code path, zips it and uploads the zip
 * through the client's User endpoint. It then creates the request from the configured desk and
 * request type, and posts the uploaded item to the new issue as a permanent attachment. The client
 * is built once in the constructor from the configured URL and credentials and is shared by every
 * call.
 */
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.Contracts.Core.ServiceDesk;
using MelviTra.Contracts.Core.ServiceDesk.Exceptions;
using MelviTra.Contracts.Core.Zipper;
using JiraServiceDesk.Net;
using JiraServiceDesk.Net.Models.Attachment;
using JiraServiceDesk.Net.Models.Objects;
using JiraServiceDesk.Net.Models.Request;
using JiraServiceDesk.Net.Models.ServiceDesk;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace MelviTra.ServiceDesk.Core
{
  public class JiraServiceDesk : IServiceDesk
  {
    private readonly JiraServiceDeskClient                 jiraServiceDesk;
    private readonly IServiceDeskConfig                    serviceDeskConfig;
    private readonly IFileSystem                           fileSystem;
    private readonly IZipper                               zipper;
    private readonly IDeviceInfo                           deviceInfo;
    private readonly ILogger<JiraServiceDesk>              logger;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public JiraServiceDesk(
      IServiceDeskConfig    serviceDeskConfig,
      IFileSystem           fileSystem,
      IZipper               zipper,
      IDeviceInfo           deviceInfo,
      ILogger<JiraServiceDesk> logger)
    {
      this.serviceDeskConfig = serviceDeskConfig;
      this.fileSystem        = fileSystem;
      this.zipper            = zipper;
      this.deviceInfo        = deviceInfo;
      this.logger            = logger;
      this.jiraServiceDesk   = new JiraServiceDeskClient(serviceDeskConfig.ServiceDeskUrl, serviceDeskConfig.ServiceDeskUsername, serviceDeskConfig.ServiceDeskPassword);
    }

    public async Task<string> CreateRequestAsync(
      string behalfOf,
      string summary,
      string description,
      CancellationToken token)
    {
      string sourceCode     = await fileSystem.ReadFileAsync(deviceInfo.SourceCodePath, token);
      var    zippedContents = new PutBlob { Contents = await zipper.ZipFileContentsAsync(sourceCode) };

      // The zip is uploaded before the request exists, so a failed upload throws before any
      // request is created.
      var jiraZippedContents = await jiraServiceDesk.User.PutAsync(".zip", zippedContents, token);

      var result = await jiraServiceDesk.ServiceDesk.PostAsync(
        new CustomerInfo
        {
          ServiceDeskId = serviceDeskConfig.ServiceDeskId,
          RequestTypeId = serviceDeskConfig.TechnicalSupportRequestTypeId,
          Summary       = summary,
          Description   = description,
          RaiseOnBehalfOf = behalfOf
        }, 
        token);

      // A null response stops the method before any attachment step, since every later call needs
      // IssueKey.
      if (result is null) throw new ArgumentNullException(nameof(result));

      var attachments = await jiraServiceDesk.Request.Attachments.PostAsync(
        result.IssueKey,
        new PermanentAttachment
        {
          Comment          = "Source Code Build Configuration",
          InternalToSagent = false,
          TemporaryAttachments = new[] { jiraZippedContents }
        }, 
        token);

      // This throw happens after the request was created, so that issue remains without the
      // attachment.
      if (attachments.IsInvalid())
        throw new JiraException("Failed to attach file to issue.");

      // Picks only permanent attachments whose filename ends with the exact suffix, matched
      // ordinally and so case-sensitively. A null PermanentAttachments list makes files null.
      var files = attachments.PermanentAttachments?
        .Where(x => x.Filename.EndsWith(".atl.source.cs.zip", StringComparison.Ordinal))
        .Select(x => x.ActualFile)
        .ToList();

      // With no match, the issue key is returned without any delete call.
      if (files == null || files.Count == 0) return result.IssueKey;
      
      // Deletes run one at a time in list order. An exception partway leaves the earlier ones
      // deleted and returns no key.
      foreach(var file in files) await jiraServiceDesk.Request.Attachments.DeleteAsync(result.IssueKey, file, token);

      return result.IssueKey;
    }
  }
}
