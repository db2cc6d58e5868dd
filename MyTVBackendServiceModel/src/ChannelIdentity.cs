/*
 * Holds a channel's display and indexable names, without serialization attributes.
 */
using System.ComponentModel.DataAnnotations;

namespace MyTV.Backend.ServiceModel
{
    public class ChannelIdentity
    {
        public string DisplayName { get; set; }

        public string IndexableName { get; set; }
    }
}
