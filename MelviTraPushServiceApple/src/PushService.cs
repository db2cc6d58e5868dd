/*
 * Wraps an Azure Notification Hub client for iOS push notifications. The constructor builds the
 * hub client from the injected config. CheckPermissions asks the user for alert, badge and sound
 * permission and stores the answer in IsAuthorized. RegisterDevice sends a device handle to the
 * hub as a native registration. InvokePushNotificationReceived logs an incoming payload and passes
 * it on to NotificationReceived subscribers.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Foundation;
using MelviTra.Contracts.Core.PushService;
using WindowsAzure.Messaging;
using UIKit;
using UserNotifications;

namespace MelviTra.PushService.Apple
{
    public class PushService : IPushService
    {
        private readonly Microsoft.Extensions.Logging.ILogger<MelviTra.PushService.Apple.PushService> logger;

        private readonly SBNotificationHub notificationHub;
        public event EventHandler<string> NotificationReceived;

        public bool IsAuthorized { get; private set; }

        public string DeviceHandle { get; private set; }

        public PushService(ILogger<MelviTra.PushService.Apple.PushService> logger, IPushServiceConfig pushServiceConfig)
        {
            this.logger = logger;
            // Built once from the config's connection string and hub name, then reused for each
            // registration.
            this.notificationHub = new SBNotificationHub(pushServiceConfig.ConnectionString, pushServiceConfig.HubName);
        }

        async Task<bool> CheckPermissions()
        {
            var result = await UNUserNotificationCenter.Current.RequestAuthorizationAsync(UNAuthorizationOptions.Alert | UNAuthorizationOptions.Badge | UNAuthorizationOptions.Sound);

            var isApproved = result.Item1;
            // Overwritten on every call, so a later denial resets it to false.
            IsAuthorized = isApproved;
            return isApproved;
        }

        async Task RegisterDevice(string deviceHandle)
        {
            var token = NSData.FromString(deviceHandle);

            // Passing null registers the device without any tags.
            await notificationHub.RegisterNativeAsync(token, null);

            Console.WriteLine($"PushService :: RegisterDevice ::  successfuly registered Native Notification devicehandle = {deviceHandle}");
        }

        public void InvokePushNotificationReceived(string payload)
        {
            Console.WriteLine($"PushService :: InvokepushNotificationReceived : payload = {payload}");
            // With no subscribers, the payload is only written to the console.
            NotificationReceived?.Invoke(this, payload);
        }
    }

}
