/*
 * Panel listing subtitle tracks, built like the audio track panel. Setup installs a
 * SubtitlesTableViewSource, clears the table colors and adds a 30% gray tint view. ReloadData
 * pulls SubtitleTracks from the ISubtitlesViewModel DataContext into the source. Selecting a track
 * runs the view model's select command and reloads the table.
 */
using MelviTra.Player.Apple.Constants;
using MelviTra.Player.Apple.TableViewCell.Integration.Shared;
using MvvmCross.Platforms.Ios.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using UIKit;
using CoreGraphics;
using MelviTra.Player.Apple.Resources;
using Foundation;
using LibVLCSharp.Shared.Structures;
using MelviTra.Player.Apple.Helpers;
using MelviTra.Player.Core.ViewModels;
using Player.Apple.Shared.TableView.Sources;
using static LibVLCSharp.Shared.MediaTrack;
using MvvmCross.Plugin.Color.Platforms.Ios;

namespace Player.Apple.Shared.Views
{
    public partial class SubtitlesView : MvvmCross.Platforms.Ios.Binding.Views.MvxView
    {
        public void ReloadData()
        {
            // The DataContext must be an ISubtitlesViewModel; the source receives its current
            // SubtitleTracks before the table reloads.
            this.subtitlesTableView.Source.SetSource(((ISubtitlesViewModel)DataContext).SubtitleTracks);
            this.subtitlesTableView.ReloadData();
        }

        private void Setup()
        {
            var source = new SubtitlesTableViewSource(subtitlesTableView);
            subtitlesTableView.Source = source;
            subtitlesTableView.BackgroundColor = UIColor.Clear;
            subtitlesTableView.SeparatorColor = UIColor.Clear;
            subtitlesTableView.ReloadData();
            this.SetupConstraints();
        }

        private void SetupConstraints()
        {
            // The tint view is added inside the table and pinned to all four of its anchors,
            // covering it with gray at 30% alpha.
            subtitlesTableView.Add(ColorTableView);
            ColorTableView.BackgroundColor = UIColor.Gray.ColorWithAlpha(0.3f);
            ColorTableView.TranslatesAutoresizingMaskIntoConstraints = false;
            ColorTableView.LeadingAnchor.ConstraintEqualTo(subtitlesTableView.LeadingAnchor).Active = true;
            ColorTableView.TrailingAnchor.ConstraintEqualTo(subtitlesTableView.TrailingAnchor).Active = true;
            ColorTableView.TopAnchor.ConstraintEqualTo(subtitlesTableView.TopAnchor).Active = true;
            ColorTableView.BottomAnchor.ConstraintEqualTo(subtitlesTableView.BottomAnchor).Active = true;
        }

        private void OnSubtitleTrackSelected(TrackDescription trackDescription)
        {
            ((ISubtitlesViewModel)DataContext).SelectSubtitleCommand.Execute(trackDescription);
            // Reloading after the command lets the cells redraw against the newly selected
            // subtitle.
            this.subtitlesTableView.ReloadData();
        }
    }
}
