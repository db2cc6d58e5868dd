using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using MvvmCross;
using MyTV.Core.Decorators;
using MelviTra.ServiceModel.Core.Enums;

namespace MyTV.Core.ValueConverters
{
    public class VodDownloadStatusReadyValueConverter : IValueConverter<IEnumerable<VodChannelDecorator>, IEnumerable<VodChannelDecorator>>
    {
        public VodDownloadStatusReadyValueConverter()
        {

        }

        #region IValueConverter implementation
        public IEnumerable<VodChannelDecorator> Convert(IEnumerable<VodChannelDecorator> sourceMember, ResolutionContext context)
        {
            // Keeps only downloaded items. A null source passes through as null, and filtering happens
            // only when the result is enumerated.
            return sourceMember?.Where(vod => vod.DownloadStatus == DownloadStatus.Downloaded);
        }
        #endregion
    }
}
