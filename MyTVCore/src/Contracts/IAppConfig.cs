/*
 * Read-only app settings: four feature flags and a cap on recents.
 */
namespace MyTV.Core.Contracts
{
    public interface IAppConfig
    {
        bool IsDownloadEnabled { get; }
        bool IsFreeIptvEnabled { get; }
        bool IsPrivacyPolicyRequired { get; }
        int MaxNumberOfRecents { get; }
        bool IsTermsRequired { get; }
    }
}
