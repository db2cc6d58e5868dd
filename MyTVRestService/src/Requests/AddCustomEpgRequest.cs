/*
 * Reuses the backend's custom EPG request shape and adds no members.
 */
using System.Runtime.Serialization;

namespace MyTV.RestService.Requests
{
  [DataContract]
  public class AddCustomEpgRequest : Backend.ServiceModel.Request.AddCustomEpgRequest {}
}
