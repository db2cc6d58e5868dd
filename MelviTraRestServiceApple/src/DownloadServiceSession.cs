/*
 * Holds the session identifier, operation queue and URL session configuration that the download
 * managers read when they build their NSUrlSession; subclasses can override the identifier.
 */
namespace MelviTra.RestService.Apple
{
    using MelviTra.Contracts.Apple;
    using MelviTra.Contracts.Core.RestService;
    using MelviTra.NotificationService.Apple;
    using MelviTra.ServiceModel.Core;
    using MelviTra.ServiceModel.Core.Enums;
    using Foundation;
    using UIKit;

    public class DownloadServiceSession : IDownloadServiceSession
    {
        private readonly NSOperationQueue operationQueue;
        private readonly NSUrlSessionConfiguration configuration;

        public virtual string SessionIdentifier { get; }

        public NSOperationQueue OperationQueue { get; }

        public NSUrlSessionConfiguration UrlSessionConfiguration { get; }
    }
}
