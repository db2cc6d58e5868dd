using System;


using MvvmCross.ViewModels;
using MyTV.ServiceModel;


namespace MyTV.Core.Decorators
{
    public abstract partial class BaseChannelDecorator : MvxNotifyPropertyChanged, IEquatable<BaseChannelDecorator>


    {
        /// <summary>
        /// Channel and Playlist are write-only. Setting them does not raise PropertyChanged.
        /// </summary>
        Channel _channel;
        Playlist _playlist;
        public Channel Channel
        {
            set
            {
                _channel = value;
            }
        }
        public Playlist Playlist
        {
            set
            {
                _playlist = value;
            }
        }


    }
}
