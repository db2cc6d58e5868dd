/*
 * Panel listing audio tracks. Setup installs an AudioTracksTableViewSource, clears the table
 * colors and places a 30% gray tint view over the table. ReloadData pulls AudioTracks from the
 * IAudioTracksViewModel DataContext into the source. Selecting a track runs the view model's
 * select command and reloads the table.
 */
using System.Collections.Specialized;
using MelviTra.Player.Apple.Constants;
using MelviTra.Player.Apple.Helpers;
using MelviTra.Player.Apple.Resources;
using MelviTra.Player.Core.ViewModels;
using Player.Apple.Shared.TableView.Sources;
using CoreGraphics;
using Foundation;
using LibVLCSharp.Shared.Structures;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Plugin.Color.Platforms.Ios;
using UIKit;
using static LibVLCSharp.Shared.MediaTrack;

namespace Player.Apple.Shared.Views
{
    public partial class AudioTracksView : MvvmCross.Platforms.Ios.Binding.Views.MvxView
    {
        public void ReloadData()
        {
            // The DataContext must be an IAudioTracksViewModel; the source receives its current
            // AudioTracks before the table reloads.
            this.audioTracksTableView.Source.SetSource(((IAudioTracksViewModel)DataContext).AudioTracks);
            this.audioTracksTableView.ReloadData();
        }

        private void Setup()
        {
            var source = new AudioTracksTableViewSource(audioTracksTableView);
            audioTracksTableView.Source = source;
            audioTracksTableView.BackgroundColor = UIColor.Clear;
            audioTracksTableView.SeparatorColor = UIColor.Clear;
            audioTracksTableView.ReloadData();
            this.SetupConstraints();
        }

        private void SetupConstraints()
        {
            // The tint view is added inside the table and pinned to all four of its anchors,
            // covering it with gray at 30% alpha.
            audioTracksTableView.Add(ColorTableView);
            ColorTableView.BackgroundColor = UIColor.Gray.ColorWithAlpha(0.3f);
            ColorTableView.TranslatesAutoresizingMaskIntoConstraints = false;
            ColorTableView.LeadingAnchor.ConstraintEqualTo(audioTracksTableView.LeadingAnchor).Active = true;
            ColorTableView.TrailingAnchor.ConstraintEqualTo(audioTracksTableView.TrailingAnchor).Active = true;
            ColorTableView.TopAnchor.ConstraintEqualTo(audioTracksTableView.TopAnchor).Active = true;
            ColorTableView.BottomAnchor.ConstraintEqualTo(audioTracksTableView.BottomAnchor).Active = true;
        }

        private void OnAudioTrackSelected(TrackDescription trackDescription) {
            ((IAudioTracksViewModel)DataContext).SelectAudioTrackCommand.Execute(trackDescription);
            // Reloading after the command lets the cells redraw against the newly selected track.
            this.audioTracksTableView.ReloadData();
        }

        private void OnAudioTracksDiscovererCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.audioTracksTableView.ReloadData();
        }
    }
}
