// Stand-in for Xamarin.Essentials' Preferences: the phone's key-value store of the app's
// settings, written from MyTV's calls. The values are kept in a file in the app's files folder
// (FileSystem.AppDataDirectory), so they last from one start of the app to the next.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        public static string Get(string key, string defaultValue)
        {
            lock (Gate)
            {
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public static void Set(string key, string value)
        {
            lock (Gate)
            {
                var values = Load();
                values[key] = value;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }

        public static bool Get(string key, bool defaultValue) =>
            Get(key, null) is string value ? bool.Parse(value) : defaultValue;

        public static void Set(string key, bool value) => Set(key, value.ToString());

        public static int Get(string key, int defaultValue) =>
            Get(key, null) is string value ? int.Parse(value) : defaultValue;

        public static void Set(string key, int value) => Set(key, value.ToString());

        public static System.DateTime Get(string key, System.DateTime defaultValue) =>
            Get(key, null) is string value ? System.DateTime.FromBinary(long.Parse(value)) : defaultValue;

        public static void Set(string key, System.DateTime value) => Set(key, value.ToBinary().ToString());

        /// <summary>
        /// Before an app has its files folder (nothing set up yet), there is nothing stored.
        /// </summary>
        private static Dictionary<string, string> Load() =>
            FileSystem.AppDataDirectory != null && File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
    }
}
