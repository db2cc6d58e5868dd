/*
 * Fixed feature flags for the Apple build: free IPTV on, downloads off, privacy policy and terms
 * not required, at most six recents.
 */
using MyTV.Core.Contracts;

namespace MyTV.Apple
{
    public class AppConfig : IAppConfig
    {
        public bool IsDownloadEnabled => false;
        public bool IsFreeIptvEnabled => true;
        public bool IsPrivacyPolicyRequired => false;
        public bool IsTermsRequired => false;
        public int MaxNumberOfRecents => 6;
    }
}
