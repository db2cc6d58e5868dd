/*
 * Tells bindings whether a background task is busy. Starting, Downloading and Updating give true.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ValueConverters
{
    public class BackgroundTaskStateIsRunningValueConverter : MvxValueConverter<BackgroundTaskState, bool>
    {
        protected override bool Convert(BackgroundTaskState value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every other state gives false, Running included.
            return value == BackgroundTaskState.Downloading || value == BackgroundTaskState.Updating ||
                value == BackgroundTaskState.Starting;
        }
    }
}
