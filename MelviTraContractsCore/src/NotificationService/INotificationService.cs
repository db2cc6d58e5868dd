namespace MelviTra.Contracts.Core.NotificationService
{
    /// <summary>
    /// The notifications the app shows on the device.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Shows, or updates, the notification of the downloads in progress.
        /// </summary>
        void ShowDownloadingMessage(string title, string message);

        void ClearDownloadingMessage();
    }
}
