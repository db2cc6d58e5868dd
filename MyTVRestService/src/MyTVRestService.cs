/*
 * Wraps the backend's HTTP API on top of BaseJsonRestService. Each public call builds a relative
 * address from the service mapping, or a request object. It then hands that to the base class's
 * GetAsync, RequestAsync or PostAsync, which return a RestResult carrying either the result or an
 * error. Bodies built in the overridden GetHttpRequestMessage are serialised with the
 * constructor's settings. Every query and path value goes through Escape. The poster calls turn
 * the string address in their reply into a Uri while keeping the reply's status and error.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Flurl.Http.Configuration;
using MelviTra.Contracts.Core.RestService;
using MelviTra.RestService.Core;
using MelviTra.RestService.Core.Converters;
using MelviTra.ServiceModel.Core;
using Microsoft.Extensions.Logging;
using MyTV.Backend.Enums;
using MyTV.RestService.Contracts;
using MyTV.RestService.Requests;
using MyTV.RestService.Response;
using MyTV.ServiceModel;
using Newtonsoft.Json;

namespace MyTV.RestService
{
  /// <summary>
  /// The MyTV backend's calls, at the addresses of the service mapping. Requests and replies are
  /// JSON, with dates as Unix seconds both ways.
  /// </summary>
  public class MyTVRestService : BaseJsonRestService, IMyTVRestService
  {
    readonly IRestServiceConfig config;
    readonly IMyTVServiceMapping serviceMapping;
    readonly JsonSerializerSettings serializerSettings;

    public MyTVRestService(IHttpClientFactory clientFactory,
                           IRestServiceConfig config,
                           IRestServiceHttpClientCustomizer httpClientCustomizer,
                           ILoggerFactory loggerFactory,
                           IMyTVServiceMapping serviceMapping)
      : base(clientFactory, config, httpClientCustomizer, loggerFactory)
    {
      this.config = config;
      this.serviceMapping = serviceMapping;
      // NullValueHandling.Ignore drops null properties, so an unset Episode, Season or Year is not
      // sent at all; the timestamp converter applies to every body serialised with these settings.
      serializerSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
      serializerSettings.Converters.Add(new UnixTimestampConverter());
    }

    public Task<RestResult<Country[], Error>> GetCountriesAsync(CancellationToken token = default)
    {
      return GetAsync<Country[], Error>(serviceMapping.GetCountriesUrl, token);
    }

    public Task<RestResult<Playlist, Error>> GetPlaylistAsync(Uri playlistUri, CancellationToken token = default)
    {
      // The whole playlist address becomes one escaped query value, so its own ? and & don't split
      // the backend's query; a/b?c=1&d=2 goes as a%2Fb%3Fc%3D1%26d%3D2.
      return GetAsync<Playlist, Error>($"{serviceMapping.PlaylistUrl}?url={Escape(playlistUri.ToString())}", token);
    }

    public Task<RestResult<IDictionary<string, Programme[]>, Error>> GetProgrammesAsync(IEnumerable<string> indexableNames,
                                                                                        DateTime startDate,
                                                                                        DateTime endDate,
                                                                                        CancellationToken token = default)
    {
      // Many channels in one POST; the reply is a dictionary of programme arrays rather than a
      // single array.
      var request = new ProgrammeChannelsRequest { StartDate = startDate, EndDate = endDate, Channels = indexableNames };
      return RequestAsync<ProgrammeChannelsRequest, IDictionary<string, Programme[]>, Error>(serviceMapping.ProgrammeChannelsUrl, HttpMethod.Post, request, token);
    }

    public Task<RestResult<Programme[], Error>> GetProgrammesAsync(string indexableName,
                                                                   DateTime startDate,
                                                                   DateTime endDate,
                                                                   CancellationToken token = default)
    {
      // Single-channel form of the call above, posted to ProgrammeUrl and returning one array.
      var request = new ProgrammeChannelRequest { StartDate = startDate, EndDate = endDate, Channel = indexableName };
      return RequestAsync<ProgrammeChannelRequest, Programme[], Error>(serviceMapping.ProgrammeUrl, HttpMethod.Post, request, token);
    }

    public async Task<RestResult<Uri, Error>> GetMoviePosterAsync(string movieName,
                                                                  CancellationToken token = default,
                                                                  string episode = default,
                                                                  string season = default,
                                                                  int? year = default)
    {
      var request = new MovieInfoRequest { Name = movieName, Episode = episode, Season = season, Year = year };
      // The reply is read as its own poster type and then reduced to a Uri; the ?. keeps a missing
      // reply from throwing and gives a null poster address.
      var result = await RequestAsync<MovieInfoRequest, MoviePosterResponse, Error>(serviceMapping.MoviePosterUrl, HttpMethod.Post, request, token).ConfigureAwait(false);
      return ToUriResult(result, result.Result?.PosterUrl);
    }

    public Task<RestResult<MovieInfo, Error>> GetMovieInfoAsync(string movieName,
                                                                CancellationToken token = default,
                                                                string episode = default,
                                                                string season = default,
                                                                int? year = default)
    {
      var request = new MovieInfoRequest { Name = movieName, Episode = episode, Season = season, Year = year };
      return RequestAsync<MovieInfoRequest, MovieInfo, Error>(serviceMapping.MovieInfoUrl, HttpMethod.Post, request, token);
    }

    public async Task<RestResult<Uri, Error>> GetTvShowPosterAsync(string tvShowName,
                                                                   CancellationToken token = default,
                                                                   string episode = default,
                                                                   string season = default,
                                                                   int? year = default)
    {
      var request = new TvShowInfoRequest { Name = tvShowName, Episode = episode, Season = season, Year = year };
      // Same reduction to a Uri as the movie poster call.
      var result = await RequestAsync<TvShowInfoRequest, TvShowPosterResponse, Error>(serviceMapping.TvShowPosterUrl, HttpMethod.Post, request, token).ConfigureAwait(false);
      return ToUriResult(result, result.Result?.PosterUrl);
    }

    public Task<RestResult<Backend.ServiceModel.TvShowInfo, Error>> GetTvShowInfoAsync(string tvShowName,
                                                                                       CancellationToken token = default,
                                                                                       string episode = default,
                                                                                       string season = default,
                                                                                       int? year = default)
    {
      var request = new TvShowInfoRequest { Name = tvShowName, Episode = episode, Season = season, Year = year };
      return RequestAsync<TvShowInfoRequest, Backend.ServiceModel.TvShowInfo, Error>(serviceMapping.TvShowInfoUrl, HttpMethod.Post, request, token);
    }

    /// <summary>
    /// A playlist with a ticket id is a shared one, fetched by ticket and password; any other is
    /// fetched from its M3U address.
    /// </summary>
    public Task<RestResult<Playlist, Error>> RetrievePlaylistAsync(Playlist playlist,
                                                                   CancellationToken token = default)
    {
      // A null or empty ticket id means the playlist is fetched from its own M3U address; new Uri
      // throws if M3UUrl is null or not an absolute address.
      if (string.IsNullOrEmpty(playlist.TicketId))
        return GetPlaylistAsync(new Uri(playlist.M3UUrl), token);

      // The ticket id goes in the path and the password in the query, both escaped; a null
      // password is sent as an empty value.
      return GetAsync<Playlist, Error>($"{serviceMapping.GetSharedPlaylistUrl}/{Escape(playlist.TicketId)}?password={Escape(playlist.Password)}", token);
    }

    public Task<RestResult<FreeIptvEntry[], Error>> GetFreeIptvEntriesAsync(CancellationToken token = default)
    {
      return GetAsync<FreeIptvEntry[], Error>(serviceMapping.FreeIptvChannelsUrl, token);
    }

    public Task<RestResult<string, Error>> GetFreeIptvEntryAsync(FreeIptvEntry entry, CancellationToken token = default)
    {
      // Country and playlist name form two escaped path segments, so a name containing / stays one
      // segment, as %2F.
      return GetAsync<string, Error>($"{serviceMapping.FreeIptvChannelsUrl}/{Escape(entry.Country)}/{Escape(entry.PlaylistName)}", token);
    }

    /// <summary>
    /// Posted as a form with the fields url and password; the reply is the ticket id.
    /// </summary>
    public Task<RestResult<string, Error>> SharePlaylistAsync(Uri playlistUri,
                                                              string password,
                                                              CancellationToken token = default)
    {
      // A multipart form with url and password parts; a null password is sent as an empty string
      // rather than left out.
      var content = new MultipartFormDataContent
                    {
                      { new StringContent(playlistUri.ToString()), "url" },
                      { new StringContent(password ?? string.Empty), "password" }
                    };
      // Unlike the other calls, the address here is built with the mapping's BaseUrl in front.
      return PostAsync<string, Error>(serviceMapping.BaseUrl + serviceMapping.SharePlaylistUrl, content, token);
    }

    public Task<RestResult<string, Error>> DownloadPlaylistAsync(Uri playlistUri,
                                                                 CancellationToken token = default)
    {
      // Fetches the playlist's raw text through the backend, with the address passed as the
      // escaped url value.
      return GetAsync<string, Error>($"{serviceMapping.PlaylistUrl}/content?url={Escape(playlistUri.ToString())}", token);
    }

    public Task<RestResult<string, Error>> DownloadPlaylistAsync(Uri playlistUri,
                                                                 string ticketId,
                                                                 string password,
                                                                 CancellationToken token = default)
    {
      // Shared form: ticket id in the path, password and address in the query; a null playlistUri
      // gives an empty url value through Escape.
      return GetAsync<string, Error>($"{serviceMapping.GetSharedPlaylistUrl}/{Escape(ticketId)}/content?password={Escape(password)}&url={Escape(playlistUri?.ToString())}", token);
    }

    public Task<RestResult<Backend.ServiceModel.CustomEpg, ServiceModel.AddCustomEpgError>> RequestCustomEpgAsync(string url,
                                                                                                                  CustomEpgFileType? fileType,
                                                                                                                  CustomEpgRefreshRate? refreshRate,
                                                                                                                  bool? isCompressed,
                                                                                                                  CancellationToken cancellationToken = default)
    {
      var request = new AddCustomEpgRequest { Url = url, FileType = fileType, RefreshRate = refreshRate, IsCompressed = isCompressed };
      // Failures of this call come back as AddCustomEpgError rather than Error, and the nullable
      // options are left out of the body when null.
      return RequestAsync<AddCustomEpgRequest, Backend.ServiceModel.CustomEpg, ServiceModel.AddCustomEpgError>(serviceMapping.CustomEpgUrl, HttpMethod.Post, request, cancellationToken);
    }

    /// <summary>
    /// The request goes to BaseUrl + apiUrl, as GetAsync sends it, with the request as its JSON
    /// body.
    /// </summary>
    protected override HttpRequestMessage GetHttpRequestMessage<TRequest>(HttpMethod httpMethod, string apiUrl, TRequest request)
    {
      // The address is config.BaseUrl followed directly by apiUrl, so apiUrl must continue where
      // BaseUrl ends; a base ending in /api with apiUrl /countries gives /api/countries.
      var message = new HttpRequestMessage(httpMethod, config.BaseUrl + apiUrl);
      // A null request gives a message with no body; when there is one, its content type comes
      // from config rather than being fixed here.
      if (request != null)
        message.Content = new StringContent(JsonConvert.SerializeObject(request, serializerSettings), Encoding.UTF8, config.ContentType);

      return message;
    }

    /// <summary>
    /// The backend asks for no sign-in, so no bearer token is sent.
    /// </summary>
    protected override Task<string> GetAccessTokenAsync(CancellationToken token = default)
    {
      return Task.FromResult<string>(null);
    }

    /// <summary>
    /// There is no token to renew, so an unauthorized reply is returned as it is.
    /// </summary>
    protected override Task<string> NewAccessTokenRequiredAsync(CancellationToken token = default)
    {
      return Task.FromResult<string>(null);
    }

    static string Escape(string value)
    {
      // Null becomes an empty string, so a missing value gives an empty parameter and never the
      // text null; reserved characters are percent-encoded, so a b&c becomes a%20b%26c.
      return Uri.EscapeDataString(value ?? string.Empty);
    }

    /// <summary>
    /// The poster replies carry the address as a string; the calls return it as a Uri, with the
    /// reply's error as it came.
    /// </summary>
    static RestResult<Uri, Error> ToUriResult<TResponse>(RestResult<TResponse, Error> result, string posterUrl)
    {
      // Every status and error field is copied so callers see the same failure as the typed poster
      // reply; a null or empty address gives a null Result, and a non-absolute one makes new Uri
      // throw.
      return new RestResult<Uri, Error>
             {
               Result = string.IsNullOrEmpty(posterUrl) ? null : new Uri(posterUrl),
               HttpStatusCode = result.HttpStatusCode,
               Error = result.Error,
               HasErrorToken = result.HasErrorToken,
               NoInternetAccess = result.NoInternetAccess,
               ErrorToken = result.ErrorToken,
               ErrorMessage = result.ErrorMessage
             };
    }
  }
}
