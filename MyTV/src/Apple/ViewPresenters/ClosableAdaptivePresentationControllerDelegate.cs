/*
 * Acts as the UIKit adaptive presentation delegate for one view controller, which it holds weakly.
 * When the user dismisses a presentation, it looks that controller up again in Close.
 */
using MelviTra.Components.Apple;
using MelviTra.Components.Apple.Base;
using MelviTra.Components.Apple.Shared.ViewControllers;
using Foundation;
using MyTV.Apple.Core;
using ObjCRuntime;
using System;
using System.Runtime.CompilerServices;
using UIKit;

namespace MyTV.Apple.ViewPresenters
{
    public class ClosableAdaptivePresentationControllerDelegate
          : NSObject
          , IUIAdaptivePresentationControllerDelegate
    {
        /// <summary>
        /// Held weakly so this delegate never keeps the view controller alive, which means the
        /// target may be gone when a callback arrives.
        /// </summary>
        readonly WeakReference<UIViewController> weakViewController;

        public ClosableAdaptivePresentationControllerDelegate(UIViewController viewController)
            : base()
        {
            weakViewController = new WeakReference<UIViewController>(viewController);
        }

        [Export("presentationControllerDidDismiss:")]
        [Introduced(PlatformName.iOS, 13, 0)]
        [Introduced(PlatformName.TvOS, 13, 0)]
        public void DidDismiss(UIPresentationController controller)
        {
            Close();
        }

        private void Close()
        {
            // TryGetTarget returns false and sets viewController to null once the controller has
            // been collected.
            weakViewController.TryGetTarget(out UIViewController viewController);
        }
    }
}
