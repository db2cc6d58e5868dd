// Part of the MyTV backend stand-in: what the backend keeps, shared playlists and custom EPG
// requests, as JSON files in its store folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using MyTV.Backend.ServiceModel;
using Newtonsoft.Json;

namespace MyTV.Backend.StandIn
{
    public class BackendStore
    {
        private const string CodeLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private readonly object sync = new object();
        private readonly string sharesPath;
        private readonly string customEpgsPath;

        public BackendStore(string folder)
        {
            Directory.CreateDirectory(folder);
            this.sharesPath = Path.Combine(folder, "shares.json");
            this.customEpgsPath = Path.Combine(folder, "customepgs.json");
        }

        /// <summary>
        /// Stores the playlist's URL with its password under a new code, and returns the code.
        /// </summary>
        public string Share(string url, string password)
        {
            lock (this.sync)
            {
                var shares = this.Read<Dictionary<string, SharedPlaylist>>(this.sharesPath);
                string code;
                do
                {
                    code = RandomNumberGenerator.GetString(CodeLetters, 8);
                }
                while (shares.ContainsKey(code));

                shares[code] = new SharedPlaylist { Url = url, Password = password };
                this.Write(this.sharesPath, shares);
                return code;
            }
        }

        /// <summary>
        /// The shared playlist of that code (any case), or null.
        /// </summary>
        public SharedPlaylist FindShare(string code)
        {
            lock (this.sync)
            {
                var shares = this.Read<Dictionary<string, SharedPlaylist>>(this.sharesPath);
                return shares.TryGetValue(code?.Trim().ToUpperInvariant() ?? string.Empty, out var share) ? share : null;
            }
        }

        public void AddCustomEpg(CustomEpg customEpg)
        {
            lock (this.sync)
            {
                var customEpgs = this.Read<List<CustomEpg>>(this.customEpgsPath);
                customEpgs.Add(customEpg);
                this.Write(this.customEpgsPath, customEpgs);
            }
        }

        public List<CustomEpg> CustomEpgs
        {
            get
            {
                lock (this.sync)
                {
                    return this.Read<List<CustomEpg>>(this.customEpgsPath);
                }
            }
        }

        private T Read<T>(string path) where T : new() =>
            File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();

        private void Write(string path, object value) =>
            File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
    }

    public class SharedPlaylist
    {
        public string Url { get; set; }
        public string Password { get; set; }
    }
}
