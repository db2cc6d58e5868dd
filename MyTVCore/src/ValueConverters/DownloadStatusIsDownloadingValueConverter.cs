/*
 * Tells bindings whether a nullable download status is Downloading.
 */
using System;
using System.Globalization;
using MelviTra.ServiceModel.Core.Enums;
using MvvmCross.Converters;
using MvvmCross.IoC;

namespace MyTV.Core.ValueConverters
{
    public class DownloadStatusIsDownloadingValueConverter : MvxValueConverter<DownloadStatus?, bool>
    {
        protected override bool Convert(DownloadStatus? value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and every other status give false.
            return value == DownloadStatus.Downloading;
        }
    }
}
