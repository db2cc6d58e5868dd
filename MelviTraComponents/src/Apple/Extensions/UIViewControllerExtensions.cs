using UIKit;

namespace MelviTra.Components.Apple.Extensions
{
    public static class UIViewControllerExtensions
    {
        #region Methods

        /// <summary>
        /// Hides the LoadingView
        /// </summary>
        public static void HideLoadingView(this UIViewController viewController, bool unblockUserInteraction = true)
        {
        }

        /// <summary>
        /// Enables the user interaction input.
        /// </summary>
        /// <param name="viewController">View controller.</param>
        public static void EnableUserInteractionInput(this UIViewController viewController)
        {
			// UIApplication counts these calls. Each Begin needs one matching End before touches
			// resume, so the two helpers must be called in balanced pairs.
			UIApplication.SharedApplication.EndIgnoringInteractionEvents();
        }

        /// <summary>
        /// Blocks the user interaction input.
        /// </summary>
        /// <param name="viewController">View controller.</param>
        public static void BlockUserInteractionInput(this UIViewController viewController)
		{
			// This blocks touches for the whole app, not only this controller. The controller only
			// serves as the extension target.
			UIApplication.SharedApplication.BeginIgnoringInteractionEvents();
        }

        #endregion
    }
}
