/*
 * Tells bindings whether a nullable download status is Error or Cancelled.
 */
using System;
using System.Globalization;
using MelviTra.ServiceModel.Core.Enums;
using MvvmCross.Converters;
using MvvmCross.IoC;

namespace MyTV.Core.ValueConverters
{
    public class DownloadStatusIsCancelledOrErrorValueConverter : MvxValueConverter<DownloadStatus?, bool>
    {
        protected override bool Convert(DownloadStatus? value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null equals neither value, so a missing status gives false.
            return value == DownloadStatus.Error || value == DownloadStatus.Cancelled;
        }
    }
}
