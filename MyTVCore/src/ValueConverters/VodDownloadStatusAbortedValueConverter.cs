using System.Collections.Generic;
using System.Linq;
using MelviTra.ServiceModel.Core.Enums;
using AutoMapper;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;

namespace MyTV.Core.ValueConverters
{
    /// <summary>
    /// Drops null entries and sets every item not Downloaded to Cancelled in place. Select is lazy,
    /// so this happens on each enumeration.
    /// </summary>
    public class VodDownloadStatusAbortedValueConverter : IValueConverter<IEnumerable<VodChannelDecorator>, IEnumerable<VodChannelDecorator>>
    {
        public IEnumerable<VodChannelDecorator> Convert(IEnumerable<VodChannelDecorator> sourceMember, ResolutionContext context)
        {
            return sourceMember.Where(x => x != null).Select(item =>
            {
                if (item.DownloadStatus == DownloadStatus.Downloaded) return item;

                item.DownloadStatus = DownloadStatus.Cancelled;
                return item;
            });
        }
    }
}
