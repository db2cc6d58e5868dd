/*
 * Response holding a ticket id, which can be set during deserialization but has no getter.
 */
using System.Runtime.Serialization;

namespace MyTV.RestService.Response
{
  [DataContract]
  public class M3UParseResponse
  {
    string ticketId;

    [DataMember]
    public string TicketId { set => ticketId = value; }
  }
}
