/*
 * Extends the shared player manager's event registration with three iOS notification observers,
 * for wireless route activity, wireless route availability and media library changes, routed to
 * two handlers.
 */
using MelviTra.Player.Core;
using MelviTra.ServiceModel.Core.EventArgs;
using Foundation;
using MediaPlayer;

namespace MelviTra.Player.Apple
{
    public class ApplePlayerManager : PlayerManager
    {
        protected override void RegisterEvents()
        {
            // The base registration runs first, and each observer token returned below is kept in
            // the same Observers collection as the shared ones.
            base.RegisterEvents();

            Observers.Add(
                MPVolumeView
                    .Notifications
                    .ObserveWirelessRouteActiveDidChange(this.OnActiveRouteChanged));

            Observers.Add(
                MPVolumeView
                    .Notifications
                    .ObserveWirelessRoutesAvailableDidChange(this.OnMediaRoutesChanged));

            Observers.Add(
                MPMediaLibrary
                    .Notifications
                    .ObserveDidChange(this.OnMediaRoutesChanged));
        }

        private void OnActiveRouteChanged(object sender, NSNotificationEventArgs args)
        {
        }

        private void OnMediaRoutesChanged(object sender, NSNotificationEventArgs args)
        {
        }
    }
}
