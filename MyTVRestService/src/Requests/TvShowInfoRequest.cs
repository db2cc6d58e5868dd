/*
 * Serializable body for a TV show info lookup with the same five members as the movie request:
 * name, language, nullable year, season and episode.
 */
using System.Runtime.Serialization;

namespace MyTV.RestService.Requests
{
  [DataContract]
  public class TvShowInfoRequest
  {
    string name;
    string language;
    int? year;
    string season;
    string episode;

    [DataMember]
    public string Name { get => name; set => name = value; }

    [DataMember]
    public string Language { get => language; set => language = value; }

    [DataMember]
    public int? Year { get => year; set => year = value; }

    [DataMember]
    public string Season { get => season; set => season = value; }

    [DataMember]
    public string Episode { get => episode; set => episode = value; }
  }
}
