using System;


using MvvmCross.ViewModels;
using MyTV.ServiceModel;


namespace MyTV.Core.Decorators
{
    public abstract partial class BaseChannelDecorator : MvxNotifyPropertyChanged, IEquatable<BaseChannelDecorator>, IDisposable


    {
        /// <summary>
        /// Setting Channel or Playlist does not raise PropertyChanged.
        /// </summary>
        Channel _channel;
        Playlist _playlist;
        public Channel Channel
        {
            get => _channel;
            set
            {
                _channel = value;
            }
        }
        public Playlist Playlist
        {
            get => _playlist;
            set
            {
                _playlist = value;
            }
        }

        public string Name => _channel?.Name;

        public string Url => _channel?.Url;

        /// <summary>
        /// The channel's favourite flag; the view models store it through IChannelCommand.
        /// </summary>
        public bool IsFavourite
        {
            get => _channel?.IsFavourite ?? false;
            set
            {
                _channel.IsFavourite = value;
                RaisePropertyChanged(nameof(IsFavourite));
            }
        }

        string _favouriteText;

        /// <summary>
        /// The text of the button that marks or unmarks the channel as favourite.
        /// </summary>
        public string FavouriteText
        {
            get => _favouriteText;
            set
            {
                _favouriteText = value;
                RaisePropertyChanged(nameof(FavouriteText));
            }
        }

        /// <summary>
        /// Set once the list that showed the decorator has gone; a load still running stops.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public virtual void Dispose() => IsDisposed = true;

        /// <summary>
        /// Two decorators are equal when they wrap the same stored channel.
        /// </summary>
        public bool Equals(BaseChannelDecorator other) =>
            other != null && Equals(_channel?.Id, other._channel?.Id) && Equals(_channel?.Url, other._channel?.Url);

        public override bool Equals(object obj) => Equals(obj as BaseChannelDecorator);

        public override int GetHashCode() => HashCode.Combine(_channel?.Id, _channel?.Url);
    }
}
