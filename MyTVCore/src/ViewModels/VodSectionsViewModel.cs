using MelviTra.Contracts.Core.DeviceInfo;
using MyTV.Core.Decorators;
using MyTV.Core.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// VOD sections. It adds nothing to BaseSectionsViewModel but its channel type.
    /// </summary>
    public class VodSectionsViewModel : BaseSectionsViewModel
    {
        public VodSectionsViewModel(ISectionQuery sectionQuery, IDeviceInfo deviceInfo)
            : base(ChannelType.Vod, typeof(VodSectionDecorator), typeof(VodChannelsViewModel), LangResources.movies, sectionQuery, deviceInfo)
        {
        }
    }
}
