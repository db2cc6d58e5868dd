/*
 * Sets the spring damping and frequency on an attachment behavior and then adds it to the
 * animator, so the spring is configured and attached in one call.
 */
using System;
using CoreGraphics;
using UIKit;

namespace MelviTra.Components.Apple.Extensions
{
    public static class UIDynamicAnimatorExtensions
    {
        /// <summary>
        /// Adds the behavior.
        /// </summary>
        /// <param name="animator">Animator.</param>
        /// <param name="behavior">Behavior.</param>
        /// <param name="damping">Damping.</param>
        /// <param name="frequency">Frequency.</param>
        public static void AddBehavior(this UIDynamicAnimator animator, UIAttachmentBehavior behavior, nfloat damping, nfloat frequency)
        {
            behavior.Damping = damping;
            behavior.Frequency = frequency;
            // Both values are set first, so the animator runs the behavior with them from the
            // start.
            animator.AddBehavior(behavior);
		}
    }
}
