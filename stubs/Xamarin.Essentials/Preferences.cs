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

        public static bool Get(string key, bool defaultValue) =>
            Values.TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public static void Set(string key, bool value) => Values[key] = value.ToString();

        public static int Get(string key, int defaultValue) =>
            Values.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;

        public static void Set(string key, int value) => Values[key] = value.ToString();

        public static System.DateTime Get(string key, System.DateTime defaultValue) =>
            Values.TryGetValue(key, out var value) ? System.DateTime.FromBinary(long.Parse(value)) : defaultValue;

        public static void Set(string key, System.DateTime value) => Values[key] = value.ToBinary().ToString();
    }
}
