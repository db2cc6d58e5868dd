using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MyTV.RestService.Requests
{
  /// <summary>
  /// Same date range as ProgrammeChannelRequest, but covering several channels in one request.
  /// </summary>
  [DataContract]
  public class ProgrammeChannelsRequest
  {
    DateTime startDate;
    DateTime? endDate;
    IEnumerable<string> channels;

    [DataMember]
    public DateTime StartDate { set => startDate = value; }

    [DataMember]
    public DateTime? EndDate { set => endDate = value; }

    /// <summary>
    /// Only the reference is stored, so a lazy sequence is enumerated when it is serialized, not
    /// when it is assigned.
    /// </summary>
    [DataMember]
    public IEnumerable<string> Channels { set => channels = value; }
  }
}
