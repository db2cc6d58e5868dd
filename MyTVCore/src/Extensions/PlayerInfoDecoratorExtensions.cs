using System;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;

namespace MyTV.Core.Extensions
{
    /// <summary>
    /// Builds what the player shows from a channel decorator.
    /// </summary>
    public static class PlayerInfoDecoratorExtensions
    {
        /// <summary>
        /// The live channel of the playlist of the given id, with its section and its current and
        /// next programmes; its URL is the media played.
        /// </summary>
        public static PlayerInfoDecorator ToPlayerInfoDecorator(this LiveChannelDecorator liveChannelDecorator, Guid? playlistUid)
        {
            return new PlayerInfoDecorator
            {
                Playlist = liveChannelDecorator.Playlist ?? new Playlist { Id = playlistUid },
                Section = liveChannelDecorator.Section,
                Channel = liveChannelDecorator.Channel,
                MediaUri = new Uri(liveChannelDecorator.Channel.Url),
                CurrentProgramme = liveChannelDecorator.CurrentProgramme,
                NextProgramme = liveChannelDecorator.NextProgramme,
            };
        }
    }
}
