/*
 * Implements IServiceDeskConfig by reading every value from ConfigurationService.ServiceDesk each
 * time a property is accessed, so nothing is cached here.
 */
using MelviTra.Contracts.Core.ServiceDesk;
using MyTV.ConfigurationService;

namespace MyTV.Core
{
    public class ServiceDeskConfig : IServiceDeskConfig
    {
        /// <summary>
        /// The ID comes from ServiceDeskDefaultId; every other property reads the member with its
        /// own name.
        /// </summary>
        public string ServiceDeskId => ConfigurationService.ServiceDesk.ServiceDeskDefaultId;
        public string ServiceDeskUrl => ConfigurationService.ServiceDesk.ServiceDeskUrl;
        public string ServiceDeskUsername => ConfigurationService.ServiceDesk.ServiceDeskUsername;
        public string ServiceDeskPassword => ConfigurationService.ServiceDesk.ServiceDeskPassword;
        /// <summary>
        /// Each request type ID is read on its own from the configuration member with the same
        /// name.
        /// </summary>
        public string TechnicalSupportRequestTypeId => ConfigurationService.ServiceDesk.TechnicalSupportRequestTypeId;
        public string ReportBugRequestTypeId => ConfigurationService.ServiceDesk.ReportBugRequestTypeId;
        public string OtherQuestionsRequestTypeId => ConfigurationService.ServiceDesk.OtherQuestionsRequestTypeId;
        public string SuggestNewFeatureRequestTypeId => ConfigurationService.ServiceDesk.SuggestNewFeatureRequestTypeId;
        public string SuggestImprovementsRequestTypeId => ConfigurationService.ServiceDesk.SuggestImprovementsRequestTypeId;
    }
}
