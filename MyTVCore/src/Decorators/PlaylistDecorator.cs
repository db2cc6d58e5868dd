/*
 * Wraps a playlist with its channel count, a selection flag and a write-only action. IsReady
 * reports whether the playlist has at least one channel, and equality follows the wrapped
 * playlist.
 */
using MyTV.Core.Enums;
using MyTV.ServiceModel;

namespace MyTV.Core.Decorators
{
   public partial class PlaylistDecorator : System.IEquatable<PlaylistDecorator>
   {
      Playlist _playlist;
      public Playlist Playlist
      {
         get => _playlist;
         set => _playlist = value;
      }

      int _numberOfChannels;
      public int NumberOfChannels
      {
         get => _numberOfChannels;
         set => _numberOfChannels = value;
      }

      PlaylistAction _playlistAction;
      public PlaylistAction PlaylistAction
      {
         set => _playlistAction = value;
      }

      /// <summary>
      /// A count of zero or less gives false. For example, 3 gives true.
      /// </summary>
      public bool IsReady => _numberOfChannels > 0;

      bool isSelected;
      public bool IsSelected
      {
         get => isSelected;
         set => isSelected = value;
      }

      /// <summary>
      /// Fields stay at their defaults until the caller sets them, so a new decorator is not ready.
      /// </summary>
      public PlaylistDecorator()
      {
      }

      /// <summary>
      /// Two decorators are equal when they decorate the same playlist.
      /// </summary>
      public bool Equals(PlaylistDecorator other) => other != null && Equals(_playlist, other._playlist);
   }
}
