/*
 * Fades a casting overlay in or out as ChromecastController posts casting-state changes. Setup
 * lays out constraints and then subscribes. MovedToWindow drops the subscription when the view
 * leaves its window and subscribes again when it returns, so hidden-state updates arrive only
 * while the view is on screen.
 */
using System;

using UIKit;
using Cirrious.FluentLayouts.Touch;
using Foundation;
using CoreAnimation;
using ObjCRuntime;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Binding.BindingContext;

using MelviTra.Components.iOS.Touches;
using MelviTra.Player.Core.Services;
using MelviTra.Player.Core.ViewModels;
using MvvmCross.Platforms.Ios.Views;

namespace MelviTra.Player.iOS.Views
{
    public class CastingOverlayingView : UIView
    {
        private NSObject _isCastingObserver;
        /// <summary>
        /// True only after leaving a window removed the observer, so returning to a window
        /// subscribes again, while the first move into a window adds no second observer.
        /// </summary>
        private bool _isCastingObserverRemoved;

        public override void MovedToWindow()
        {
            base.MovedToWindow();
            // A null Window means the view has left its window.
            if (Window == null && _isCastingObserver != null)
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(_isCastingObserver);
                _isCastingObserver = null;
                _isCastingObserverRemoved = true;
            }
            else if (Window != null && _isCastingObserverRemoved)
            {
                _isCastingObserverRemoved = false;
                SetupBindings();
            }
        }

        private void Setup()
        {
            SetupConstraints();
            SetupBindings();
        }


        // MARK: - Constraints

        private void SetupConstraints()
        {
        }

        /// <summary>
        /// MovedToWindow calls this again only after removing the earlier observer, so the field
        /// holds the one live token.
        /// </summary>
        private void SetupBindings()
        {
            // A missing object, or one that is not an NSNumber, counts as not casting.
            _isCastingObserver = NSNotificationCenter.DefaultCenter.AddObserver(ChromecastController.IsCastingChangedNotification, (notification) => IsCastingChanged(notification.Object, (notification.Object as NSNumber)?.BoolValue ?? false));
        }

        private void IsCastingChanged(object sender, bool isCasting)
        {
            // Cross-dissolve, so the overlay fades in when casting starts and fades out when it
            // stops.
            UIView.Transition(this, UIConstants.AnimateDefaultDuration, UIViewAnimationOptions.TransitionCrossDissolve, () =>
            {
                Hidden = !isCasting;
            }, ()=> { });
        }
    }
}
