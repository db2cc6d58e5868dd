/*
 * Reacts to an external display connecting or disconnecting. On connect it posts a notification,
 * switches the screen to its tallest available mode and creates a clear window on that screen,
 * exposed through CurrentExternalWindow. On disconnect it posts the matching notification and
 * hides the window that the last connect created.
 */
using System;
using MelviTra.Contracts.Apple;
using MelviTra.Player.Apple.Controllers;
using Foundation;
using UIKit;

namespace MelviTra.Player.Apple
{
    public class AirPlayListener : IAirPlayListener
    {
        private UIWindow externalWindow;

        public UIWindow CurrentExternalWindow { get; private set; }

        public void DidConnectToExternalDisplay(UIScreen screen)
        {
            // NSNotificationCenter delivers synchronously, so observers run before the new window
            // is built and still see the previous CurrentExternalWindow.
            NSNotificationCenter.DefaultCenter.PostNotificationName(ViewController.AirPlayDidConnectNotificationName, this);

            var externalBounds = screen.Bounds;
            var screenMode = screen.PreferredMode;
            UIScreenMode[] availableModes = screen.AvailableModes;
            // Keeps the tallest mode. Because the comparison is a strict less-than, the first of
            // several equally tall modes wins: heights 720, 1080, 1080 pick the first 1080 mode.
            // The preferred mode stays only when no available mode is taller than zero.
            System.nfloat currentMaxHeight = 0;
            foreach (UIScreenMode screenAvailableMode in availableModes)
            {
                if (currentMaxHeight < screenAvailableMode.Size.Height)
                {
                    currentMaxHeight = screenAvailableMode.Size.Height;
                    screenMode = screenAvailableMode;
                }
            }

            screen.CurrentMode = screenMode;

            this.externalWindow = new UIWindow(externalBounds)
            {
                Screen = screen,
                BackgroundColor = UIColor.Clear,
            };

            this.CurrentExternalWindow = this.externalWindow;
        }

        public void DidDisconnectFromExternalDisplay(UIScreen screen)
        {
            NSNotificationCenter.DefaultCenter.PostNotificationName(ViewController.AirPlayDidDisconnectNotificationName, this);
            this.externalWindow.Hidden = true;
        }
    }
}
