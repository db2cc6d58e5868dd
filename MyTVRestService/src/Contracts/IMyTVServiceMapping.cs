/*
 * Lists the backend's base address and the path of each endpoint the client calls, from playlists
 * and programmes to picons, movie and TV show data, sharing, custom EPG and the realtime channel.
 */
namespace MyTV.RestService.Contracts
{
  public interface IMyTVServiceMapping
  {
    string BaseUrl { get; }
    string PlaylistUrl { get; }
    string SharePlaylistUrl { get; }
    string ProgrammeUrl { get; }
    string ProgrammeChannelsUrl { get; }
    string PiconByChannelUrl { get; }
    string PiconIdUrl { get; }
    string MovieInfoUrl { get; }
    string MoviePosterUrl { get; }
    string TvShowInfoUrl { get; }
    string TvShowPosterUrl { get; }
    string GetCountriesUrl { get; }
    string DemoChannelsUrl { get; }
    string FreeIptvChannelsUrl { get; }
    string GetSharedPlaylistUrl { get; }
    string CustomEpgUrl { get; }
    string RealtimeUrl { get; }
  }
}
