/*
 * Reads and writes DateTime JSON values as numbers of seconds since the Unix epoch in UTC.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Globalization;

namespace MelviTra.RestService.Core.Converters
{
    public class UnixTimestampConverter : DateTimeConverterBase
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
            {
                return null;
            }

            return Epoch.AddSeconds(Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Subtraction ignores Kind, so a Local or Unspecified value is written as if its clock
            // time were UTC. For example, Epoch plus 1.5 seconds is written as 1.5.
            writer.WriteValue(((DateTime)value - Epoch).TotalSeconds);
        }
    }
}
