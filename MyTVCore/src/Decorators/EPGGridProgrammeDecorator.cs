/*
 * Wraps one programme with its channel and an optional download item for the programme grid. The
 * programme and the rect are fixed at construction, while the channel and download item can be
 * replaced. HasPassed compares the programme's end with the current UTC time.
 */
using System;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.Core.Models;
using MyTV.ServiceModel;

namespace MyTV.Core.Decorators
{
   public class EPGGridProgrammeDecorator : MvxNotifyPropertyChanged, IDownloadItemDecorator
   {
      static double CellHeight;
      Channel _channel;
      readonly Programme _programme;
      DownloadItem _downloadItem;
      /// <summary>
      /// Created once in the constructor. The field is readonly, so the Rect reference itself
      /// cannot be swapped.
      /// </summary>
      readonly Rect _rect;

      public Channel Channel
      {
         get => _channel;
         set => _channel = value;
      }

      public Programme Programme
      {
         get => _programme;
      }

      public DownloadItem DownloadItem
      {
         get => _downloadItem;
         set => _downloadItem = value;
      }

      public Rect Rect
      {
         get => _rect;
      }

      public EPGGridProgrammeDecorator(Channel channel, Programme programme)
      {
         _channel = channel;
         _programme = programme;
         _rect = new Rect();
      }
      
      /// <summary>
      /// Compared with DateTime.UtcNow, as times are stored in UTC. A programme whose end equals now has not yet
      /// passed.
      /// </summary>
      public bool HasPassed => Programme.EndDate < DateTime.UtcNow;
   }
}
