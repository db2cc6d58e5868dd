/*
 * Response body carrying the movie poster's address as a plain string.
 */
using System.Runtime.Serialization;

namespace MyTV.RestService.Response
{
  [DataContract]
  public class MoviePosterResponse
  {
    string posterUrl;

    [DataMember]
    public string PosterUrl { get => posterUrl; set => posterUrl = value; }
  }
}
