// Part of the MyTV backend stand-in: its calls, at the paths of MyTVRestService's MyTVServiceMapping. Bodies
// are JSON with dates as Unix seconds, as MelviTraRestServiceCore's UnixTimestampConverter reads and writes them; a
// refused call answers 4xx with an Error (Description, Message), custom EPG with its field errors.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.RestService.Core.Converters;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using MyTV.Backend.ServiceModel;
using MyTV.Backend.ServiceModel.Request;
using MyTV.Backend.ServiceModel.Response;
using Newtonsoft.Json;

namespace MyTV.Backend.StandIn
{
    public static class Calls
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new UnixTimestampConverter() }
        };

        public static void Map(IEndpointRouteBuilder app)
        {
            app.MapGet("/api/countries", (BackendData data) => Json(data.Countries));

            app.MapGet("/api/demo.m3u", async (HttpRequest request, BackendData data) =>
                Results.Text((await File.ReadAllTextAsync(data.DemoPlaylistPath)).Replace("{root}", RootOf(request)), "audio/x-mpegurl"));

            app.MapGet("/api/playlist", (string url, PlaylistFetcher fetcher, CancellationToken token) =>
                PlaylistAsync(url, null, fetcher, token));

            app.MapGet("/api/playlist/content", (string url, PlaylistFetcher fetcher, CancellationToken token) =>
                ContentAsync(url, fetcher, token));

            app.MapPost("/api/playlist/share", async (HttpRequest request, BackendStore store) =>
            {
                var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
                string url = form?["url"], password = form?["password"];
                if (!IsWebAddress(url) || string.IsNullOrEmpty(password))
                {
                    return Refuse(400, "Invalid share", "A shared playlist needs its URL and a password.");
                }

                return Json(store.Share(url, password));
            });

            app.MapGet("/api/playlist/shared/{code}", (string code, string password, BackendStore store, PlaylistFetcher fetcher, CancellationToken token) =>
                SharedAsync(code, password, store, share => PlaylistAsync(share.Url, code, fetcher, token)));

            app.MapGet("/api/playlist/shared/{code}/content", (string code, string password, BackendStore store, PlaylistFetcher fetcher, CancellationToken token) =>
                SharedAsync(code, password, store, share => ContentAsync(share.Url, fetcher, token)));

            // A channel's picon, fetched from the address its parsed playlist gave it.
            app.MapGet("/api/picon", async (string url, PlaylistFetcher fetcher, HttpClient httpClient, CancellationToken token) =>
            {
                if (fetcher.PiconOf(url) is not string picon)
                {
                    return Results.NotFound();
                }

                using var response = await httpClient.GetAsync(picon, token);
                return response.IsSuccessStatusCode
                    ? Results.File(await response.Content.ReadAsByteArrayAsync(token), response.Content.Headers.ContentType?.MediaType ?? "image/png")
                    : Results.NotFound();
            });

            app.MapPost("/api/programmes/channels", async (HttpRequest request, Guide guide, CancellationToken token) =>
            {
                var body = await ReadAsync<GetProgrammesByChannelsRequest>(request);
                if (body?.Channels == null)
                {
                    return Refuse(400, "Invalid request", "The channels and the start date are required.");
                }

                return Json(await guide.ProgrammesAsync(body.Channels, body.StartDate, body.EndDate, token));
            });

            app.MapPost("/api/programmes/channel", async (HttpRequest request, Guide guide, CancellationToken token) =>
            {
                var body = await ReadAsync<GetProgrammesByChannelRequest>(request);
                if (string.IsNullOrWhiteSpace(body?.Channel))
                {
                    return Refuse(400, "Invalid request", "The channel and the start date are required.");
                }

                var programmes = await guide.ProgrammesAsync(new[] { body.Channel }, body.StartDate, body.EndDate, token);
                return Json(programmes[body.Channel]);
            });

            app.MapPost("/api/movie/info", async (HttpRequest request, BackendData data) =>
                await FindMovieAsync(request, data) is MovieEntry movie ? Json(movie.Info) : NotFound("movie"));

            app.MapPost("/api/movie/poster", async (HttpRequest request, BackendData data) =>
                await FindMovieAsync(request, data) is MovieEntry movie
                    ? Json(new GetMoviePosterResponse { PosterUrl = $"{RootOf(request)}/{movie.Poster}" })
                    : NotFound("movie"));

            app.MapPost("/api/tvshow/info", async (HttpRequest request, BackendData data) =>
                await FindTvShowAsync(request, data) is TvShowEntry show ? Json(show.Info) : NotFound("TV show"));

            app.MapPost("/api/tvshow/poster", async (HttpRequest request, BackendData data) =>
                await FindTvShowAsync(request, data) is TvShowEntry show
                    ? Json(new GetTvShowPosterResponse { PosterUrl = $"{RootOf(request)}/{show.Poster}" })
                    : NotFound("TV show"));

            app.MapGet("/posters/{file}", (string file, BackendData data) =>
                data.FileIn("Posters", file) is string path ? Results.File(path, "image/png") : Results.NotFound());

            // Each entry with the address its list is downloaded from, as a playlist site gives it.
            app.MapGet("/api/freeiptv", (HttpRequest request, BackendData data) =>
                Json(data.FreeIptvEntries.Select(e => new { e.Country, e.PlaylistName, Url = $"{RootOf(request)}/freeiptv/{e.Country}/{e.PlaylistName}.m3u" })));

            app.MapGet("/freeiptv/{country}/{name}.m3u", async (string country, string name, HttpRequest request, BackendData data) =>
                data.FreeIptvEntries.FirstOrDefault(e => string.Equals(e.Country, country, StringComparison.OrdinalIgnoreCase)
                                                        && string.Equals(e.PlaylistName, name, StringComparison.OrdinalIgnoreCase)) is FreeIptvEntry entry
                    ? Results.Text((await File.ReadAllTextAsync(entry.LocalPath)).Replace("{root}", RootOf(request)), "audio/x-mpegurl")
                    : Results.NotFound());

            app.MapGet("/api/freeiptv/{country}/{name}", async (string country, string name, HttpRequest request, BackendData data) =>
            {
                var entry = data.FreeIptvEntries.FirstOrDefault(e => string.Equals(e.Country, country, StringComparison.OrdinalIgnoreCase)
                                                                    && string.Equals(e.PlaylistName, name, StringComparison.OrdinalIgnoreCase));
                return entry == null ? NotFound("free IPTV list") : Json((await File.ReadAllTextAsync(entry.LocalPath)).Replace("{root}", RootOf(request)));
            });

            app.MapPost("/api/customepg", async (HttpRequest request, BackendStore store) =>
            {
                var body = await ReadAsync<AddCustomEpgRequest>(request) ?? new AddCustomEpgRequest();
                var results = new List<ValidationResult>();
                if (!Validator.TryValidateObject(body, new ValidationContext(body), results, true))
                {
                    var errors = results.SelectMany(r => r.MemberNames.Select(member => (member, r.ErrorMessage)))
                                        .GroupBy(e => e.member)
                                        .ToDictionary(g => g.Key, g => g.Select(e => e.ErrorMessage).ToList());
                    return Json(new ErrorReply { Description = "Validation failed", Message = "One or more fields are invalid.", Errors = errors }, 400);
                }

                var customEpg = new CustomEpg { Url = body.Url, RefreshRate = body.RefreshRate, FileType = body.FileType, IsCompressed = body.IsCompressed };
                store.AddCustomEpg(customEpg);
                return Json(customEpg);
            });

            // The realtime socket: its first message names the connection, and it stays open until
            // the app closes it.
            app.Map("/realtime", async (HttpContext context) =>
            {
                if (!context.WebSockets.IsWebSocketRequest)
                {
                    context.Response.StatusCode = 400;
                    return;
                }

                using var socket = await context.WebSockets.AcceptWebSocketAsync();
                await socket.SendAsync(Encoding.UTF8.GetBytes(Guid.NewGuid().ToString()), System.Net.WebSockets.WebSocketMessageType.Text, true, context.RequestAborted);
                var buffer = new byte[1024];
                while (!context.RequestAborted.IsCancellationRequested
                       && (await socket.ReceiveAsync(buffer, context.RequestAborted)).MessageType != System.Net.WebSockets.WebSocketMessageType.Close)
                {
                }
            });

            // The settings pages LoadSettingsJob downloads from the API root.
            app.MapGet("/{page}.html", (string page, BackendData data) =>
                data.FileIn("Pages", page + ".html") is string path ? Results.File(path, "text/html") : Results.NotFound());
        }

        private static async Task<IResult> PlaylistAsync(string url, string ticketId, PlaylistFetcher fetcher, CancellationToken token)
        {
            var text = await FetchAsync(url, fetcher, token);
            if (text.Refused != null)
            {
                return text.Refused;
            }

            var sections = await fetcher.ParseAsync(text.Content, token);
            if (sections == null)
            {
                return Refuse(400, "Invalid playlist", "The playlist does not start with #EXTM3U.");
            }

            var name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath);
            return Json(new PlaylistReply { Name = string.IsNullOrEmpty(name) ? new Uri(url).Host : name, TicketId = ticketId, M3UUrl = url, Sections = sections });
        }

        private static async Task<IResult> ContentAsync(string url, PlaylistFetcher fetcher, CancellationToken token)
        {
            var text = await FetchAsync(url, fetcher, token);
            if (text.Refused == null)
            {
                // Parsed too, so the backend knows the picons of the channels it hands on.
                await fetcher.ParseAsync(text.Content, token);
            }

            return text.Refused ?? Json(text.Content);
        }

        private static async Task<(string Content, IResult Refused)> FetchAsync(string url, PlaylistFetcher fetcher, CancellationToken token)
        {
            if (!IsWebAddress(url))
            {
                return (null, Refuse(400, "Invalid URL", $"'{url}' is no http or https address."));
            }

            try
            {
                return (await fetcher.FetchAsync(url, token), null);
            }
            catch (HttpRequestException ex)
            {
                return (null, Refuse(400, "Playlist download failed", ex.Message));
            }
        }

        /// <summary>
        /// An unknown code is not found; a wrong password is refused as unauthorized.
        /// </summary>
        private static Task<IResult> SharedAsync(string code, string password, BackendStore store, Func<SharedPlaylist, Task<IResult>> serve)
        {
            var share = store.FindShare(code);
            if (share == null)
            {
                return Task.FromResult(NotFound("shared playlist"));
            }

            if (share.Password != password)
            {
                return Task.FromResult(Refuse(401, "Wrong password", "The password does not open this shared playlist."));
            }

            return serve(share);
        }

        private static async Task<MovieEntry> FindMovieAsync(HttpRequest request, BackendData data)
        {
            var body = await ReadAsync<GetMovieInfoRequest>(request);
            return body == null ? null : data.FindMovie(body.Name, body.Year);
        }

        private static async Task<TvShowEntry> FindTvShowAsync(HttpRequest request, BackendData data)
        {
            var body = await ReadAsync<GetTvShowInfoRequest>(request);
            return body == null ? null : data.FindTvShow(body.Name, body.Year, body.Season);
        }

        private static bool IsWebAddress(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

        private static string RootOf(HttpRequest request) => $"{request.Scheme}://{request.Host}";

        private static async Task<T> ReadAsync<T>(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body, Encoding.UTF8);
            var body = await reader.ReadToEndAsync();
            try
            {
                return JsonConvert.DeserializeObject<T>(body, JsonSettings);
            }
            catch (JsonException)
            {
                return default;
            }
        }

        private static IResult Json(object value, int statusCode = 200) =>
            Results.Content(JsonConvert.SerializeObject(value, JsonSettings), "application/json", Encoding.UTF8, statusCode);

        private static IResult Refuse(int statusCode, string description, string message) =>
            Json(new ErrorReply { Description = description, Message = message }, statusCode);

        private static IResult NotFound(string what) =>
            Refuse(404, "Not found", $"No {what} matches the request.");
    }

    /// <summary>
    /// The body of a refused call, as the client's Error and AddCustomEpgError read it.
    /// </summary>
    public class ErrorReply
    {
        public string Description { get; set; }
        public string Message { get; set; }
        public Dictionary<string, List<string>> Errors { get; set; }
    }

    /// <summary>
    /// A parsed playlist, as the client's Playlist reads it.
    /// </summary>
    public class PlaylistReply
    {
        public string Name { get; set; }
        public string TicketId { get; set; }
        public string M3UUrl { get; set; }
        public List<Section> Sections { get; set; }
    }
}
