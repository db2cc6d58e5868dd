// Stand-in for MelviTraNotificationServiceApple's NotificationService (the phone's local notifications, over
// UNUserNotificationCenter): it keeps the downloading notification it shows.
using MelviTra.Contracts.Core.NotificationService;

namespace MyTV.Host
{
    public class HostNotificationService : INotificationService
    {
        /// <summary>
        /// The downloading notification shown, title and message; none when cleared.
        /// </summary>
        public (string Title, string Message)? DownloadingMessage { get; private set; }

        public void ShowDownloadingMessage(string title, string message)
        {
            this.DownloadingMessage = (title, message);
        }

        public void ClearDownloadingMessage()
        {
            this.DownloadingMessage = null;
        }
    }
}
