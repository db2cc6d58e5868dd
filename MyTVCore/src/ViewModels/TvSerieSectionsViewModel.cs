/*
 * Configures BaseSectionsViewModel for series; the constructor supplies everything and the class
 * adds no members.
 */
using MoreLinq;
using MvvmCross.Commands;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;
using MelviTra.Contracts.Core.DeviceInfo;
using MyTV.Core.Localization;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Series section overview. All behaviour but its channel type comes from BaseSectionsViewModel.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class TvSerieSectionsViewModel : BaseSectionsViewModel
    {
        /// <summary>
        /// The base receives the series channel type, the section decorator type,
        /// TvSerieChannelsViewModel (whose Prepare takes a Section), the localized title, and the
        /// injected services.
        /// </summary>
        public TvSerieSectionsViewModel(ISectionQuery sectionQuery, IDeviceInfo deviceInfo)
            : base(ChannelType.TvSerie, typeof(TvSerieSectionDecorator), typeof(TvSerieChannelsViewModel), LangResources.tv_series, sectionQuery, deviceInfo)
        {
        }
    }
}
