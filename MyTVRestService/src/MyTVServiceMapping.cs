using MyTV.RestService.Contracts;
using MyTV.RestService.Requests;

namespace MyTV.RestService
{
  /// <summary>
  /// Address of each backend call. The properties are getter-only, so the values are fixed once the
  /// object is built.
  /// </summary>
  public class MyTVServiceMapping : IMyTVServiceMapping
  {
    /// <summary>
    /// apiRoot is the backend's root address (the API root setting); each call's path is given
    /// under it, to be added to BaseUrl.
    /// </summary>
    public MyTVServiceMapping(string apiRoot)
    {
      BaseUrl = apiRoot;
      PlaylistUrl = "/api/playlist";
      SharePlaylistUrl = "/api/playlist/share";
      ProgrammeUrl = "/api/programmes/channel";
      ProgrammeChannelsUrl = "/api/programmes/channels";
      PiconByChannelUrl = "/api/picon";
      PiconIdUrl = "/api/picon/id";
      MovieInfoUrl = "/api/movie/info";
      MoviePosterUrl = "/api/movie/poster";
      TvShowInfoUrl = "/api/tvshow/info";
      TvShowPosterUrl = "/api/tvshow/poster";
      GetCountriesUrl = "/api/countries";
      DemoChannelsUrl = "/api/demo.m3u";
      FreeIptvChannelsUrl = "/api/freeiptv";
      GetSharedPlaylistUrl = "/api/playlist/shared";
      CustomEpgUrl = "/api/customepg";
      RealtimeUrl = "/realtime";
    }

    public string BaseUrl { get; }
    public string PlaylistUrl { get; }
    public string SharePlaylistUrl { get; }
    public string ProgrammeUrl { get; }
    public string ProgrammeChannelsUrl { get; }
    public string PiconByChannelUrl { get; }
    public string PiconIdUrl { get; }
    public string MovieInfoUrl { get; }
    public string MoviePosterUrl { get; }
    public string TvShowInfoUrl { get; }
    public string TvShowPosterUrl { get; }
    public string GetCountriesUrl { get; }
    public string DemoChannelsUrl { get; }
    public string FreeIptvChannelsUrl { get; }
    /// <summary>
    /// Address used to fetch a playlist that was shared through SharePlaylistUrl.
    /// </summary>
    public string GetSharedPlaylistUrl { get; }
    public string CustomEpgUrl { get; }
    /// <summary>
    /// The web socket over which the backend pushes its events.
    /// </summary>
    public string RealtimeUrl { get; }
  }
}
