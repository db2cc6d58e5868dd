/*
 * AutoMapper value converter that narrows a sequence of VOD items to those whose download status
 * is Downloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using MvvmCross;
using MyTV.Core.Decorators;
using MelviTra.ServiceModel.Core.Enums;

namespace MyTV.Core.ValueConverters
{
    public class VodDownloadStatusDownloadingValueConverter : IValueConverter<IEnumerable<VodChannelDecorator>, IEnumerable<VodChannelDecorator>>
    {
        public VodDownloadStatusDownloadingValueConverter()
        {

        }

        #region IValueConverter implementation
        public IEnumerable<VodChannelDecorator> Convert(IEnumerable<VodChannelDecorator> sourceMember, ResolutionContext context)
        {
            // The ?. yields null for a null source instead of throwing; Where is lazy, so statuses
            // are checked at each enumeration.
            return sourceMember?.Where(vod => vod.DownloadStatus == DownloadStatus.Downloading);
        }
        #endregion
    }
}
