// Part of the MyTV backend stand-in: fetches a playlist from its URL and parses it with MyTVBackendParser's
// M3U parsers, learning each channel's picon (its tvg-logo) on the way.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.StandIn
{
    public class PlaylistFetcher
    {
        private readonly HttpClient httpClient;
        private readonly IM3UTypeResolver typeResolver;
        private readonly IM3UParserResolver parserResolver;
        private readonly ConcurrentDictionary<string, string> picons = new ConcurrentDictionary<string, string>();

        public PlaylistFetcher(HttpClient httpClient, IM3UTypeResolver typeResolver, IM3UParserResolver parserResolver)
        {
            this.httpClient = httpClient;
            this.typeResolver = typeResolver;
            this.parserResolver = parserResolver;
        }

        /// <summary>
        /// The playlist's text. Throws HttpRequestException when it can't be fetched.
        /// </summary>
        public Task<string> FetchAsync(string url, CancellationToken token) => this.httpClient.GetStringAsync(url, token);

        /// <summary>
        /// The sections of an M3U or M3U Plus text, or null when the text is no M3U playlist.
        /// </summary>
        public async Task<List<Section>> ParseAsync(string text, CancellationToken token)
        {
            using var stream = new MemoryStream(Encoding.UTF8.GetBytes(text));
            if (!this.typeResolver.TryResolve(stream, out var m3UType))
            {
                return null;
            }

            var sections = await this.parserResolver.Resolve(m3UType.Value).ParseAsync(stream, token);
            foreach (var channel in sections.SelectMany(s => s.Channels).Where(c => c.Logo != null))
            {
                this.picons[channel.Url] = channel.Logo;
            }

            return sections.ToList();
        }

        /// <summary>
        /// The address of the picon a parsed playlist gave the channel at channelUrl, or null.
        /// </summary>
        public string PiconOf(string channelUrl) => this.picons.TryGetValue(channelUrl, out var picon) ? picon : null;
    }
}
