namespace MyTV.ConfigurationService
{
    /// <summary>
    /// The help desk settings of the app's configuration: the platform sets them before the app
    /// starts, and ServiceDeskConfig reads them.
    /// </summary>
    public static class ServiceDesk
    {
        public static string ServiceDeskDefaultId { get; set; }
        public static string ServiceDeskUrl { get; set; }
        public static string ServiceDeskUsername { get; set; }
        public static string ServiceDeskPassword { get; set; }
        public static string TechnicalSupportRequestTypeId { get; set; }
        public static string ReportBugRequestTypeId { get; set; }
        public static string OtherQuestionsRequestTypeId { get; set; }
        public static string SuggestNewFeatureRequestTypeId { get; set; }
        public static string SuggestImprovementsRequestTypeId { get; set; }
    }
}
