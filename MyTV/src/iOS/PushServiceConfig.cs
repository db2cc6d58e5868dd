using MelviTra.Contracts.Core.PushService;

namespace MyTV.iOS
{
    /// <summary>
    /// Push service config.
    /// </summary>
    public class PushServiceConfig : IPushServiceConfig
    {
        /// <summary>
        /// Uses the Azure Notification Hubs connection string form. A DefaultListenAccessSignature
        /// key can register devices to receive, but cannot send notifications.
        /// </summary>
        private readonly string _listenConnectionString = "Endpoint=sb://[YOUR-NAMESPACE].servicebus.windows.net/;SharedAccessKeyName=DefaultListenAccessSignature;SharedAccessKey=[FROM-PORTAL]";
        /// <summary>
        /// Must name a hub inside the namespace given in the connection string above.
        /// </summary>
        private readonly string _notificationHubName = "[YOUR-HUB]";

        // Leave these empty to disable push notifications on Android
        private readonly string _channelId = "my_channel";
        /// <summary>
        /// All values are fixed at construction and only exposed through getters, so nothing here
        /// changes at runtime.
        /// </summary>
        private readonly string _channelName = "My test channel";
        private readonly string _channelDescription = "I am testing your push notifications now.";
        private readonly int _smallIconId = 0;
        private readonly int _smallIconColorId = 0;

        /// <summary>
        /// Gets the listen connection string.
        /// </summary>
        /// <value>The listen connection string.</value>
        public string ListenConnectionString => this._listenConnectionString;

        /// <summary>
        /// Gets the name of the notification hub.
        /// </summary>
        /// <value>The name of the notification hub.</value>
        public string NotificationHubName => this._notificationHubName;

        /// <summary>
        /// Gets the channel identifier.
        /// </summary>
        /// <value>The channel identifier.</value>
        public string ChannelId => this._channelId;

        /// <summary>
        /// Gets the name of the channel.
        /// </summary>
        /// <value>The name of the channel.</value>
        public string ChannelName => this._channelName;

        /// <summary>
        /// Gets the channel description.
        /// </summary>
        /// <value>The channel description.</value>
        public string ChannelDescription => this._channelDescription;

        /// <summary>
        /// Gets the small icon identifier.
        /// </summary>
        /// <value>The small icon identifier.</value>
        public int SmallIconId => _smallIconId;

        /// <summary>
        /// Gets the small icon color identifier.
        /// </summary>
        /// <value>The small icon color identifier.</value>
        public int SmallIconColorId => _smallIconColorId;
    }
}
