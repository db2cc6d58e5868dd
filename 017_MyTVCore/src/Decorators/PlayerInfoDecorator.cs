using System;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.Decorators
{
   /// <summary>
   /// What the player shows: the playlist, section, channel or movie being played, and the
   /// programmes around it.
   /// </summary>
   public class PlayerInfoDecorator : ILockable
   {
      Playlist _playlist;
      public Playlist Playlist
      {
         set => _playlist = value;
      }

      Section _section;
      public Section Section
      {
         set => _section = value;
      }

      Channel _channel;
      public Channel Channel
      {
         set => _channel = value;
      }

      MovieInfo _movieInfo;
      public MovieInfo MovieInfo
      {
         set => _movieInfo = value;
      }

      Uri _mediaUri;
      public Uri MediaUri
      {
         set => _mediaUri = value;
      }
      /// <summary>
      /// A constant, so every instance reports the same value.
      /// </summary>
      public string EntityUrn => "PlayerInfoDecorator";

      Programme _currentProgramme;
      public Programme CurrentProgramme
      {
         set => _currentProgramme = value;
      }

      Programme _nextProgramme;
      public Programme NextProgramme
      {
         set => _nextProgramme = value;
      }

      public string CurrentProgrammeTitle => _currentProgramme == null
         ? string.Empty
         : _currentProgramme.Title;

      public string NextProgrammeTitle => _nextProgramme == null
         ? string.Empty
         : _nextProgramme.Title;

      /// <summary>
      /// Prefers the current programme's description, then the movie's, else empty. If both a
      /// programme and a movie are set, the programme text wins.
      /// </summary>
      public string MediaDescription =>
         _currentProgramme != null ? _currentProgramme.Description :
         _movieInfo != null ? _movieInfo.Description : string.Empty;

      /// <summary>
      /// Only live channels get the info panel. With no channel it stays hidden.
      /// </summary>
      public bool ShouldShowInfoPanel
      {
         get
         {
            var shouldShowInfoPanelForChannel = _channel != null &&
               (_channel.ChannelType == ChannelType.Live);
            return shouldShowInfoPanelForChannel;
         }
      }

      /// <summary>
      /// The zapping view is shown only for the recent-channels custom section. With no section it
      /// is false.
      /// </summary>
      public bool ShouldShowZappingView
      {
         get
         {
            var shouldShowZappingView = _section != null
                && _section.CustomSectionType == MyTV.ServiceModel
                    .Enums.CustomSectionType.RecentChannels;
            return shouldShowZappingView;
         }
      }

      public PlayerInfoDecorator()
      {
      }
   }
}
