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
  }
}
