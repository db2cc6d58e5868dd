/*
 * Requests alert permission when constructed; if granted, it registers for remote notifications on
 * the main thread, otherwise it logs the authorization error.
 */
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Core.NotificationService;
using Microsoft.Extensions.Logging;
using UIKit;
using UserNotifications;

namespace MelviTra.NotificationService.Apple;

public class NotificationService : INotificationService
{
    private readonly ILogger logger;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NotificationService(ILogger<NotificationService> logger)
    {
        this.logger = logger;
        // Request permission to send notifications
        UNUserNotificationCenter.Current.RequestAuthorization(
            UNAuthorizationOptions.Alert, (granted, error) =>
            {
                // Registration is marshalled to the main thread because this callback can arrive
                // on a background thread.
                if (granted)
                    UIApplication.SharedApplication.InvokeOnMainThread(UIApplication.SharedApplication.RegisterForRemoteNotifications);
                else
                    LogRegistrationError(error);
            });
    }

    /// <summary>
    /// err may be null, so null-conditional access logs null values instead of throwing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LogRegistrationError(Foundation.NSError err) =>
        logger.LogError("Failed to register for remote notifications with message: {Message} and domain: {Domain}", err?.LocalizedDescription, err?.Domain);
}
