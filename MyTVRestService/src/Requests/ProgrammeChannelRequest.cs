/*
 * Request body for one channel's programmes from a start date to an end date; EndDate is nullable,
 * so it can be left unset.
 */
using System;
using System.Runtime.Serialization;

namespace MyTV.RestService.Requests
{
  [DataContract]
  public class ProgrammeChannelRequest
  {
    DateTime startDate;
    DateTime? endDate;
    string channel;

    [DataMember]
    public DateTime StartDate { get => startDate; set => startDate = value; }

    [DataMember]
    public DateTime? EndDate { get => endDate; set => endDate = value; }

    [DataMember]
    public string Channel { get => channel; set => channel = value; }
  }
}
