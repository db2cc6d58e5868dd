using Xamarin.Essentials;

namespace MyTV.ServiceModel.Settings
{
    // S - SETTINGS
    // -----------------------

    /// <summary>
    /// The app's preferences, kept in the device's preferences store.
    /// </summary>
    public class Settings
    {
        // P - PROPERTIES
        // -----------------------

        public static Settings Instance { get; } = new Settings();

        /// <summary>
        /// The MyTV backend's root address, without a trailing slash; the REST calls and the
        /// settings pages are found under it.
        /// </summary>
        public string ApiRoot
        {
            get => Preferences.Get(nameof(ApiRoot), null);
            set => Preferences.Set(nameof(ApiRoot), value);
        }
    }
}
