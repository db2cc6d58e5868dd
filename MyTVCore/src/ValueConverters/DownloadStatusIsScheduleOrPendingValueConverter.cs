using System;
using System.Globalization;
using MelviTra.ServiceModel.Core.Enums;
using MvvmCross.Converters;
using MvvmCross.IoC;

namespace MyTV.Core.ValueConverters
{
    /// <summary>
    /// Pending and Schedule give true; null and everything else give false.
    /// </summary>
    public class DownloadStatusIsScheduleOrPendingValueConverter : MvxValueConverter<DownloadStatus?, bool>
    {
        protected override bool Convert(DownloadStatus? value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == DownloadStatus.Pending || value == DownloadStatus.Schedule;
        }
    }
}
