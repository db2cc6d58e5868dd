using System.Runtime.Serialization;

namespace MyTV.RestService.Requests
{
  /// <summary>
  /// Lookup criteria for movie details. Year is nullable so it can stay unset, and season and
  /// episode are strings.
  /// </summary>
  [DataContract]
  public class MovieInfoRequest
  {
    string name;
    string language;
    int? year;
    string season;
    string episode;

    [DataMember]
    public string Name { set => name = value; }

    [DataMember]
    public string Language { set => language = value; }

    [DataMember]
    public int? Year { set => year = value; }

    [DataMember]
    public string Season { set => season = value; }

    [DataMember]
    public string Episode { set => episode = value; }
  }
}
