/*
 * Reports the running app's display name, bundle identifier and version strings by reading the
 * main bundle and its Info.plist entries, and lets callers keep the screen awake through the
 * shared application. Each getter looks up NSBundle.MainBundle again on every read, keeps no
 * state, and returns an empty string when there is no main bundle.
 */
using System;

using MelviTra.Contracts.Core;

using UIKit;
using Foundation;

namespace MelviTra.AppInfo.Apple
{
    public class AppInfo : MelviTra.Contracts.Core.AppInfo.IAppInfo
    {
        /// <summary>
        /// Return System.String
        /// </summary>
        public string DisplayName
        {
            get
            {
                var bundle = NSBundle.MainBundle;
                if (bundle != null)
                    return bundle.InfoDictionary["CFBundleName"].ToString();

                return String.Empty;
            }
        }

        /// <summary>
        /// Return System.String
        /// </summary>
        public string PackageName
        {
            get
            {
                var bundle = NSBundle.MainBundle;
                if (bundle != null)
                    return NSBundle.MainBundle.BundleIdentifier;

                return String.Empty;
            }
        }

        /// <summary>
        /// Return System.String
        /// </summary>
        public string VersionName
        {
            get
            {
                var bundle = NSBundle.MainBundle;
                // The short version string is the user-facing release, such as "1.2.0", while
                // VersionNumber reads CFBundleVersion, the build number.
                if (bundle != null)
                    return bundle.InfoDictionary["CFBundleShortVersionString"].ToString();

                return String.Empty;
            }
        }

        /// <summary>
        /// Return System.String
        /// </summary>
        public string VersionNumber
        {
            get
            {
                var bundle = NSBundle.MainBundle;
                if (bundle != null)
                    return bundle.InfoDictionary["CFBundleVersion"].ToString();

                return String.Empty;
            }
        }

        /// <summary>
        /// Sets the idle timer disabled value of the application.
        /// </summary>
        public bool IdleTimerDisabled
        {
            // Write-only; setting true stops iOS from dimming and locking the screen while the app
            // runs, and setting false turns automatic locking back on.
            set { UIApplication.SharedApplication.IdleTimerDisabled = value; }
        }
    }
}
