// Stand-in for Xamarin.Essentials' Preferences: the phone's key-value store of the app's
// settings, written from MyTV's calls. Here the values live for as long as the process.
using System.Collections.Concurrent;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();

        public static string Get(string key, string defaultValue) =>
            Values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void Set(string key, string value) => Values[key] = value;
    }
}
