/*
 * Shows a programme's download moment in local time, using the user's chosen time and date
 * formats.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Settings;

namespace MyTV.Core.ValueConverters
{
    public class ProgrammeDownloadDateValueConverter : MvxValueConverter<Programme, string>
    {
        protected override string Convert(Programme value, Type targetType, object parameter, CultureInfo culture)
        {
            // The time comes first, then a space, then the date.
            var format = $"{Settings.TimeFormat} {Settings.DateFormat}";
            // Download must be set; its UTC value is converted to local time before formatting.
            return value.Download.Value.ToLocalTime().ToString(format);
        }
    }
}
