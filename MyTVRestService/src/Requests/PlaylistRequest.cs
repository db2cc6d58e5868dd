/*
 * Data contract with four write-only members serialized under camelCase names: fileName, fileBody,
 * countryName and pushToken. The class is marked obsolete, so any use of it draws a compiler
 * warning.
 */
using System;
using System.Runtime.Serialization;

namespace MyTV.RestService.Requests
{
  [Obsolete("New server doesn't need this anymore")]
  [DataContract]
  public class PlaylistRequest
  {
    string fileName;
    string fileBody;
    string countryName;
    string pushToken;

    [DataMember(Name = "fileName")]
    public string FileName { set => fileName = value; }

    [DataMember(Name = "fileBody")]
    public string FileBody { set => fileBody = value; }

    [DataMember(Name = "countryName")]
    public string CountryName { set => countryName = value; }

    [DataMember(Name = "pushToken")]
    public string PushToken { set => pushToken = value; }
  }
}
