/*
 * Same shape as the single-channel programme request, but with a sequence of channel names, so one
 * request covers several channels over the same date range.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MyTV.RestService.Requests
{
  [DataContract]
  public class ProgrammeChannelsRequest
  {
    DateTime startDate;
    DateTime? endDate;
    IEnumerable<string> channels;

    [DataMember]
    public DateTime StartDate { get => startDate; set => startDate = value; }

    [DataMember]
    public DateTime? EndDate { get => endDate; set => endDate = value; }

    [DataMember]
    public IEnumerable<string> Channels { get => channels; set => channels = value; }
  }
}
