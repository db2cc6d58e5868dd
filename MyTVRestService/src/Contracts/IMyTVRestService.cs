/*
 * Declares the asynchronous backend calls the app makes: countries, playlists, programme listings,
 * movie and TV show posters and info, free IPTV entries, playlist sharing and download, and custom
 * EPG requests. Each call returns a RestResult typed by its value and by an error type, and each
 * takes an optional cancellation token. The interface extends IRestService, so an implementation
 * must also meet that base contract.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MyTV.Backend.Enums;
using MyTV.ServiceModel;

namespace MyTV.RestService.Contracts
{
  public interface IMyTVRestService : IRestService
  {
    Task<RestResult<Country[], Error>> GetCountriesAsync(CancellationToken token = default);
    Task<RestResult<Playlist, Error>> GetPlaylistAsync(Uri playlistUri, CancellationToken token = default);

    /// <summary>
    /// Takes many names and one date range and returns a dictionary from string keys to Programme
    /// arrays, so several channels come back from one call; the overload below takes a single name
    /// and returns a flat array.
    /// </summary>
    Task<RestResult<IDictionary<string, Programme[]>, Error>> GetProgrammesAsync(IEnumerable<string> indexableNames,
                                                                                 DateTime startDate,
                                                                                 DateTime endDate,
                                                                                 CancellationToken token = default);

    Task<RestResult<Programme[], Error>> GetProgrammesAsync(string indexableName,
                                                            DateTime startDate,
                                                            DateTime endDate,
                                                            CancellationToken token = default);

    /// <summary>
    /// The token comes before episode, season and year, so a caller who sets any of those without
    /// passing a token must name the argument; all four poster and info lookups share this order.
    /// </summary>
    Task<RestResult<Uri, Error>> GetMoviePosterAsync(string movieName,
                                                     CancellationToken token = default,
                                                     string episode = default,
                                                     string season = default,
                                                     int? year = default);

    Task<RestResult<MovieInfo, Error>> GetMovieInfoAsync(string movieName,
                                                         CancellationToken token = default,
                                                         string episode = default,
                                                         string season = default,
                                                         int? year = default);

    Task<RestResult<Uri, Error>> GetTvShowPosterAsync(string tvShowName,
                                                      CancellationToken token = default,
                                                      string episode = default,
                                                      string season = default,
                                                      int? year = default);

    /// <summary>
    /// This result type is qualified with Backend.ServiceModel, so it is not the type the
    /// MyTV.ServiceModel import would supply.
    /// </summary>
    Task<RestResult<Backend.ServiceModel.TvShowInfo, Error>> GetTvShowInfoAsync(string tvShowName,
                                                                                CancellationToken token = default,
                                                                                string episode = default,
                                                                                string season = default,
                                                                                int? year = default);

    /// <summary>
    /// Takes a Playlist value and returns a Playlist, whereas GetPlaylistAsync starts from a URI.
    /// </summary>
    Task<RestResult<Playlist, Error>> RetrievePlaylistAsync(Playlist playlist,
                                                            CancellationToken token = default);

    Task<RestResult<FreeIptvEntry[], Error>> GetFreeIptvEntriesAsync(CancellationToken token = default);
    /// <summary>
    /// Takes a FreeIptvEntry, the element type that GetFreeIptvEntriesAsync returns, and yields a
    /// string result.
    /// </summary>
    Task<RestResult<string, Error>> GetFreeIptvEntryAsync(FreeIptvEntry entry, CancellationToken token = default);

    /// <summary>
    /// Sharing needs a password alongside the playlist URI; of the two DownloadPlaylistAsync
    /// overloads below, the first takes only the URI and the second also takes a ticket id and a
    /// password.
    /// </summary>
    Task<RestResult<string, Error>> SharePlaylistAsync(Uri playlistUri,
                                                       string password,
                                                       CancellationToken token = default);

    Task<RestResult<string, Error>> DownloadPlaylistAsync(Uri playlistUri,
                                                          CancellationToken token = default);

    Task<RestResult<string, Error>> DownloadPlaylistAsync(Uri playlistUri,
                                                          string ticketId,
                                                          string password,
                                                          CancellationToken token = default);

    /// <summary>
    /// Fails with AddCustomEpgError rather than Error, and its options are nullable so each can be
    /// left unset; its token parameter is named cancellationToken, not token, which matters to
    /// callers that use named arguments.
    /// </summary>
    Task<RestResult<Backend.ServiceModel.CustomEpg, ServiceModel.AddCustomEpgError>> RequestCustomEpgAsync(string url,
                                                                                                           CustomEpgFileType? fileType,
                                                                                                           CustomEpgRefreshRate? refreshRate,
                                                                                                           bool? isCompressed,
                                                                                                           CancellationToken cancellationToken = default);
  }
}
