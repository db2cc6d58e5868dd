/*
 * Builds a playlist's subtitle from a format string passed as the binding parameter. Its first
 * slot is either an invalid notice or the update time, and its second holds a reason or
 * TotalCount.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.Localization;
using MyTV.Core.Decorators;
using MyTV.Core.Messages;

namespace MyTV.Core.ValueConverters
{
    public class PlaylistStatusValueConverter : MvxValueConverter<PlaylistDecorator,string>
    {
        protected override string Convert(PlaylistDecorator value, Type targetType, object parameter, CultureInfo culture)
        {
            // This check comes first, so an invalid playlist never reads EndUpdatedTime. Both
            // slots take translated texts.
            if (value.Playlist.IsInvalid)
                return string.Format(
                    parameter as string,
                    Secrets.DefaultLanguage.TranslationSubtitleInvalidBecause,
                    Secrets.DefaultLanguage.TranslationSubtitleInvalidPlaylist);

            // A playlist updated today shows the local short time of its last update. An older one
            // falls through to the local short date, with TotalCount in both cases.
            if (value.Playlist.IsToday)
                return string.Format(
                    parameter as string,
                    $"{Secrets.DefaultLanguage.TranslationSubtitleUpdatedAt} {value.Playlist.EndUpdatedTime.Value.ToLocalTime().ToShortTimeString()}",
                    value.Playlist.TotalCount);

            return string.Format(
                parameter as string,
                $"{Secrets.DefaultLanguage.TranslationSubtitleUpdatedAt} {value.Playlist.EndUpdatedTime.Value.ToLocalTime().ToShortDateString()}",
                value.Playlist.TotalCount);
        }
    }
}
