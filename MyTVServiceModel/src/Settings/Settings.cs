using System;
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

        /// <summary>
        /// Whether the programme updater fetches the guide on its own, every hour.
        /// </summary>
        public static bool AutoUpdateProgrammes
        {
            get => Preferences.Get(nameof(AutoUpdateProgrammes), true);
            set => Preferences.Set(nameof(AutoUpdateProgrammes), value);
        }

        /// <summary>
        /// When the guide was last fetched and stored (UTC); the updater waits three hours before
        /// fetching it again.
        /// </summary>
        public static DateTime LastFidasEpgUpdateTime
        {
            get => Preferences.Get(nameof(LastFidasEpgUpdateTime), DateTime.MinValue);
            set => Preferences.Set(nameof(LastFidasEpgUpdateTime), value);
        }

        /// <summary>
        /// How many channels the updater asks the backend for in one request.
        /// </summary>
        public static int RequiredProgrammesIds
        {
            get => Preferences.Get(nameof(RequiredProgrammesIds), 250);
            set => Preferences.Set(nameof(RequiredProgrammesIds), value);
        }

        /// <summary>
        /// How many days of guide, from today, the updater fetches.
        /// </summary>
        public static int Days
        {
            get => Preferences.Get(nameof(Days), 2);
            set => Preferences.Set(nameof(Days), value);
        }

        /// <summary>
        /// Whether the stored guide is cleared before a fetched one is stored.
        /// </summary>
        public static bool ClearEpgCache
        {
            get => Preferences.Get(nameof(ClearEpgCache), true);
            set => Preferences.Set(nameof(ClearEpgCache), value);
        }

        /// <summary>
        /// The id of the playlist stored last; null until one is stored.
        /// </summary>
        public string LastKnownPlaylistId
        {
            get => Preferences.Get(nameof(LastKnownPlaylistId), null);
            set => Preferences.Set(nameof(LastKnownPlaylistId), value);
        }

        /// <summary>
        /// How times are shown, such as 21:30.
        /// </summary>
        public static string TimeFormat
        {
            get => Preferences.Get(nameof(TimeFormat), "HH:mm");
            set => Preferences.Set(nameof(TimeFormat), value);
        }

        /// <summary>
        /// How dates are shown, such as 05/03.
        /// </summary>
        public static string DateFormat
        {
            get => Preferences.Get(nameof(DateFormat), "dd/MM");
            set => Preferences.Set(nameof(DateFormat), value);
        }
    }
}
