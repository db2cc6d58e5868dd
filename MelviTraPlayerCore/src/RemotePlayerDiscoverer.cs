using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.Contracts.Core.Player;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MelviTra.ServiceModel.Core.Enums;
using LibVLCSharp.Shared;

namespace MelviTra.Player.Core
{
    /// <summary>
    /// The Chromecast discoverer which stores information about known Chromecasts within a local network and when we are casting.
    /// </summary>
    /// <seealso cref="MvvmCross.ViewModels.MvxNotifyPropertyChanged" />
    /// <seealso cref="MelviTra.Contracts.Core.Player.IRemotePlayerDiscoverer" />
    public class RemotePlayerDiscoverer : MvxNotifyPropertyChanged, IRemotePlayerDiscoverer
    {
        /// <summary>
        /// The renderer items dictionary, which contains our renderer item state. This is used to filter duplicates and for renderer item deletion.
        /// </summary>
        private readonly HashSet<RendererItem> rendererItems;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILogger<RemotePlayerDiscoverer> logger;

        /// <summary>
        /// The device information.
        /// </summary>
        private readonly IDeviceInfo deviceInfo;

        /// <summary>
        /// The player, which plays on the renderer casting starts.
        /// </summary>
        private readonly IPlayerManager playerManager;

        /// <summary>
        /// The renderer discoverer.
        /// </summary>
        private RendererDiscoverer rendererDiscoverer;
        #region ViewModel bound

        /// <summary>
        /// Whether we casting is active.
        /// </summary>
        private bool isCasting;

        /// <summary>
        /// The current renderer.
        /// </summary>
        private string currentRenderer;
        #endregion ViewModel bound

        /// <summary>
        /// Initializes a new instance of the <see cref="RemotePlayerDiscoverer"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="playerManager">The player.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RemotePlayerDiscoverer(ILogger<RemotePlayerDiscoverer> logger, IDeviceInfo deviceInfo, IPlayerManager playerManager)
        {
            // Both collections exist before the discoverer starts, since its ItemAdded handler
            // writes to each.
            Chromecasts = new MvxObservableCollection<string>();
            IsCasting = false;
            CurrentRenderer = null;

            // RendererComparer decides which items count as duplicates and which one Remove
            // matches.
            rendererItems = new HashSet<RendererItem>(new RendererComparer());

            // Create the chromecast discoverer.
            rendererDiscoverer = new RendererDiscoverer(new LibVLC(true, "--verbose=2"));
            // Handlers are attached before Start so no discovered item is missed.
            rendererDiscoverer.ItemAdded += OnRendererDiscovererItemAdded;
            rendererDiscoverer.ItemDeleted += OnRendererDiscovererItemDeleted;

            this.logger = logger;

            this.deviceInfo = deviceInfo;

            this.playerManager = playerManager;

            // On iOS and tvOS a one-shot timer calls Start again after 100 ms. The period is
            // Infinite, so it fires once and disposes itself; the null check covers the callback
            // running before t is assigned.
            if (deviceInfo.Platform == DevicePlatform.Ios || deviceInfo.Platform == DevicePlatform.Tvos)
            {
                // This is ridiculous. Start a timer that auto-destructs and restarts the discoverer since the delegate is disposed very early.
                System.Threading.Timer t = null;
                t = new System.Threading.Timer(new System.Threading.TimerCallback((state) =>
                {
                    rendererDiscoverer?.Start();

                    if (t != null)
                        t.Dispose();
                }), this, 100, System.Threading.Timeout.Infinite);
            }

            // Runs on every platform; on iOS and tvOS the timer above calls Start a second time.
            rendererDiscoverer.Start();
        }

        #region ViewModel bound

        /// <summary>
        /// Gets the chromecast names.
        /// </summary>
        /// <value>
        /// The chromecast names.
        /// </value>
        public MvxObservableCollection<string> Chromecasts { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        /// <summary>
        /// Gets a value indicating whether this instance is casting.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is casting; otherwise, <c>false</c>.
        /// </value>
        public bool IsCasting { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref isCasting, value); get => isCasting; }

        /// <summary>
        /// Gets the current renderer.
        /// </summary>
        /// <value>
        /// The current renderer.
        /// </value>
        public string CurrentRenderer { [MethodImpl(MethodImplOptions.NoInlining)] private set => SetProperty(ref currentRenderer, value); get => currentRenderer; }
        #endregion ViewModel bound

        #region IRemotePlayerDiscoverer

        /// <summary>
        /// Occurs when [casting].
        /// </summary>
        public event EventHandler<bool> Casting;

        /// <summary>
        /// Starts the casting session.
        /// </summary>
        /// <param name="rendererName">Name of the chromecast device.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartCasting(string rendererName)
        {
            // Matches by display name against known items, and the first match wins. With no match
            // nothing changes and Casting is not raised.
            logger.LogInformation($"Chromecast start casting request to {rendererName}");

            foreach (var rendererItem in rendererItems)
            {
                if (rendererItem.Name == rendererName)
                {
                    CurrentRenderer = rendererName;
                    IsCasting = true;
                    playerManager.SetRenderer(rendererItem);

                    // Copied to a local before invoking so a handler removed concurrently cannot
                    // turn the reference null between the check and the call.
                    var ea = Casting;
                    ea?.Invoke(this, true);

                    break;
                }
            }
        }

        /// <summary>
        /// Stops the casting session.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StopCasting()
        {
            // Always raises Casting with false, even when no session was active.
            CurrentRenderer = null;
            IsCasting = false;
            playerManager.SetRenderer(null);

            var ea = Casting;
            ea?.Invoke(this, false);
        }
        #endregion IRemotePlayerDiscoverer

        #region RendererDiscoverer

        /// <summary>
        /// Called when a Chromecast device is added from the renderer discoverer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RendererDiscovererItemAddedEventArgs"/> instance containing the event data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRendererDiscovererItemAdded(object sender, RendererDiscovererItemAddedEventArgs e)
        {
            // Chromecasts holds names for display; rendererItems keeps the items StartCasting
            // searches.
            rendererItems.Add(e.RendererItem);
            Chromecasts.Add(e.RendererItem.Name);

            // Log
            logger.LogDebug($"Chromecast added: {e.RendererItem.Name}, {e.RendererItem.IconUri}, {e.RendererItem.Type}.");
        }

        /// <summary>
        /// Called when a Chromecast device is deleted from the renderer discoverer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RendererDiscovererItemDeletedEventArgs"/> instance containing the event data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRendererDiscovererItemDeleted(object sender, RendererDiscovererItemDeletedEventArgs e)
        {
            rendererItems.Remove(e.RendererItem);
            // Remove takes out the first entry with this name from Chromecasts.
            Chromecasts.Remove(e.RendererItem.Name);

            // Log
            logger.LogDebug($"Chromecast removed: {e.RendererItem.Name}, {e.RendererItem.IconUri}, {e.RendererItem.Type}.");
        }
        #endregion RendererDiscoverer
    }
}
