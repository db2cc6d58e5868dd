/*
 * Panel listing discovered remote players. Setup installs a ChromecastDiscovererTableViewSource,
 * clears the table colors, sets an accessibility identifier and routes row selection to the view
 * model's RemotePlayerSelectedCommand. A 30% gray tint view covers the table. Selection and
 * collection changes reload the table.
 */
using System.Collections.Specialized;
using MelviTra.Player.Apple.Constants;
using MelviTra.Player.Apple.Controllers;
using MelviTra.Player.Apple.Helpers;
using MelviTra.Player.Apple.Resources;
using MelviTra.Player.Core.ViewModels;
using Player.Apple.Shared.TableView.Sources;
using Foundation;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Plugin.Color.Platforms.Ios;
using UIKit;
using static LibVLCSharp.Shared.MediaTrack;

namespace Player.Apple.Shared.Views
{
    public partial class ChromecastDiscovererView : MvvmCross.Platforms.Ios.Binding.Views.MvxView
    {
        private void Setup()
        {
            var source = new ChromecastDiscovererTableViewSource(remotePlayerDiscovererTableView);
            remotePlayerDiscovererTableView.Source = source;
            remotePlayerDiscovererTableView.BackgroundColor = UIColor.Clear;
            remotePlayerDiscovererTableView.SeparatorColor = UIColor.Clear;
            remotePlayerDiscovererTableView.AccessibilityIdentifier = Common.RemotePlayerDiscoverer.RemotePlayerDiscovererIdentifier;
            // Setup reads DataContext, so it must already be an IChromecastDiscovererViewModel
            // when Setup runs; any other value makes the cast or the member access throw.
            source.SelectionChangedCommand = ((IChromecastDiscovererViewModel)DataContext).RemotePlayerSelectedCommand;
            remotePlayerDiscovererTableView.ReloadData();
            this.SetupConstraints();
        }

        private void SetupConstraints()
        {
            // The tint view is added inside the table and pinned to all four of its anchors.
            remotePlayerDiscovererTableView.Add(ColorTableView);
            ColorTableView.BackgroundColor = UIColor.Gray.ColorWithAlpha(0.3f);
            ColorTableView.TranslatesAutoresizingMaskIntoConstraints = false;
            ColorTableView.LeadingAnchor.ConstraintEqualTo(remotePlayerDiscovererTableView.LeadingAnchor).Active = true;
            ColorTableView.TrailingAnchor.ConstraintEqualTo(remotePlayerDiscovererTableView.TrailingAnchor).Active = true;
            ColorTableView.TopAnchor.ConstraintEqualTo(remotePlayerDiscovererTableView.TopAnchor).Active = true;
            ColorTableView.BottomAnchor.ConstraintEqualTo(remotePlayerDiscovererTableView.BottomAnchor).Active = true;
        }

        private void OnRemotePlayerSelected(string remotePlayer)
        {
            ((IChromecastDiscovererViewModel)DataContext).RemotePlayerSelectedCommand.Execute(remotePlayer);
            // Reloads after the command runs so the rows reflect the newly selected player.
            this.remotePlayerDiscovererTableView.ReloadData();
        }

        private void OnRemotePlayerDiscovererCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.remotePlayerDiscovererTableView.ReloadData();
        }
    }
}
