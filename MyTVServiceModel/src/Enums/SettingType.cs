namespace MyTV.ServiceModel.Enums
{
    /// <summary>
    /// The twenty-three implicit values run from 0 to 22. Insert new members only at the end so stored
    /// settings keep their meaning.
    /// </summary>
    public enum SettingType
    {
        Streaming,
        Download,
        About,
        Social,
        Recent,
        SocialFacebook,
        SocialTwitter,
        SocialWebsite,
        DownloadPath,
        DownloadMethod,
        RecentVodMaxNumber,
        RecentLiveMaxNumber,
        CustomEpg,
        Help,
        PrivacyPolicy,
        Terms,
        RestorePurchases,
        AppPackage,
        AppVersion,
        DeviceType,
        OsInfo,
        WhatsNewHtml,
        ConsentHtml
    }
}
