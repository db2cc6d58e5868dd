/*
 * Formats a channel count followed by the binding parameter as a label.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.IoC;

namespace MyTV.Core.ValueConverters
{
    public class NumberOfChannelsValueConverter : MvxValueConverter<int?, string>
    {
        /// <summary>
        /// Null counts as 0 and a non-string parameter as empty, so 12 with "channels" gives "12
        /// channels".
        /// </summary>
        protected override string Convert(int? value, Type targetType, object parameter, CultureInfo culture)
            => $"{(value == null ? 0 : value)} {(parameter as string ?? string.Empty)}";
    }
}
