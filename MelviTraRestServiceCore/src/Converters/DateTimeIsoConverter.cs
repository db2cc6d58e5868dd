/*
 * Reads and writes DateTime JSON values as ISO-style text for the serializer settings used in
 * BaseJsonRestService.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MelviTra.RestService.Core.Converters
{
    public class DateTimeIsoConverter : DateTimeConverterBase
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
            {
                return null;
            }

            // When the reader has already parsed a date string into a DateTime, that value is
            // returned unchanged.
            if (reader.Value is DateTime dateTime)
            {
                return dateTime;
            }

            // RoundtripKind keeps the kind the text declares: a trailing Z gives Utc, an offset
            // gives Local, and no zone gives Unspecified.
            return DateTime.Parse(reader.Value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The sortable "s" pattern writes yyyy-MM-ddTHH:mm:ss, so fractional seconds and any
            // zone or Kind are dropped.
            writer.WriteValue(((DateTime)value).ToString("s"));
        }
    }
}
