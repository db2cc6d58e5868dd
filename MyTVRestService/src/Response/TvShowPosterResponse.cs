/*
 * Response body carrying the TV show poster's address as a plain string.
 */
using System.Runtime.Serialization;

namespace MyTV.RestService.Response
{
  [DataContract]
  public class TvShowPosterResponse
  {
    string posterUrl;

    [DataMember]
    public string PosterUrl { get => posterUrl; set => posterUrl = value; }
  }
}
