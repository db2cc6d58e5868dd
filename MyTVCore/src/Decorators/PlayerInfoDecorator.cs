/*
 * Holds what the player shows about the playing media: playlist, section, channel, movie info, URI
 * and the current and next programme. Several inputs have setters only and are read through
 * derived properties: titles, time left, description and two display switches. The class raises no
 * change notifications, so each derived value reflects its inputs only when it is read.
 */
using System;
using Humanizer;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.Decorators
{
   public class PlayerInfoDecorator : ILockable
   {
      Playlist _playlist;
      public Playlist Playlist
      {
         get => _playlist; set => _playlist = value;
      }

      Section _section;
      /// <summary>
      /// The section is write-only and is read only through ShouldShowZappingView. MovieInfo and
      /// the programmes are likewise read only through derived properties.
      /// </summary>
      public Section Section
      {
         set => _section = value;
      }

      Channel _channel;
      public Channel Channel
      {
         get => _channel; set => _channel = value;
      }

      MovieInfo _movieInfo;
      public MovieInfo MovieInfo
      {
         set => _movieInfo = value;
      }

      Uri _mediaUri;
      public Uri MediaUri
      {
         get => _mediaUri; set => _mediaUri = value;
      }
      /// <summary>
      /// The same constant for every instance, so all player infos share one URN.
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
      /// How long the current programme still runs, as the mini player shows it ("25 minutes");
      /// empty without a programme.
      /// </summary>
      public string FinishesIn => _currentProgramme == null
         ? string.Empty
         : (_currentProgramme.EndDate - DateTime.UtcNow).Humanize();

      /// <summary>
      /// Prefers the programme's summary. Without a programme it uses the movie's overview, and
      /// without either it gives an empty string.
      /// </summary>
      public string MediaDescription =>
         _currentProgramme != null ? _currentProgramme.Summary :
         _movieInfo != null ? _movieInfo.Overview : string.Empty;

      public bool ShouldShowInfoPanel
      {
         get
         {
            // False without a channel, and true only for channels of the Live type.
            return _channel != null &&
               (_channel.ChannelType == ChannelType.Live);
         }
      }

      public bool ShouldShowZappingView
      {
         get
         {
            // False without a section, and true only when its custom type is RecentChannels.
            return _section != null
                && _section.CustomSectionType == MyTV.ServiceModel
                    .Enums.CustomSectionType.RecentChannels;
         }
      }

      public PlayerInfoDecorator()
      {
      }
   }
}
