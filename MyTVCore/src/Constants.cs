/*
 * Holds app-wide fixed values: App Center keys for iOS and Android, a batch size, channel guide
 * sizing fields, an animation duration, background job identifiers, onboarding and preference
 * keys, and a purchase id. Other code reads these by name. Changing a key string such as
 * RateReviewer changes what is read from storage, so values saved under the old key are no longer
 * found.
 */
using MvvmCross;
using MyTV.ServiceModel;

namespace MyTV.Core
{
    public static class Constants
    {
        public const string AppCenterIosApiKey = "<APPCENTER_IOS_API_KEY>";
        public const string AppCenterAndroidApiKey = "<APPCENTER_ANDROID_API_KEY>";
        public const int ProgrammeUpdaterBatchSize = 250;

        // sizing for the channel guide
        public static readonly double MenuCellHeight;
        public static readonly double MinuteSize;
        public static readonly double DaySize;
        public const double DefaultAnimationDuration = 0.333;
        public const string DefaultImportedPlaylistUrl = "http://localplaylist";
        public const int DefaultPlaylistMinPasswordLength = 5;
        public const string ProgrammeUpdaterIdentifier = "co.uk.melvitra.MyTV.EPGRefresh";
        public const string CleanupJobIdentifier = "co.uk.melvitra.MyTV.Cleanup";
        public const string PrivacyPolicy = "https://www.tvvendor.example/pp/privacy.html";
        public const string Terms = "https://www.tvvendor.example/pp/terms.html";

        //on boarding views
        public const string WhatsNewIdentifier = "WhatsNewIdentifier";
        public const string OnBoardingZappingIdentifier = "OnBoardingZappingIdentifier";
        public const string OnBoardingFullscreenPlayerIdentifier = "OnBoardingFullscreenPlayerIdentifier";
        /// <summary>
        /// Preferences key under which BaseRateReviewer stores the app version the review prompt
        /// was last offered for.
        /// </summary>
        public const string RateReviewer = "RateReviewer";
        public const string CustomEpgPurchaseId = "customepg";

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Constants()
        {
        }
    }
}
