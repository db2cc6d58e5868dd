/*
 * Keeps a playlist, assigned through a write-only property, in a private field.
 */
using MyTV.ServiceModel;

namespace MyTV.Core.Decorators
{
    public class AddPlaylistDecorator
    {
        private Playlist playlist;

        public Playlist Playlist
        {
            set
            {
                playlist = value;
            }
        }
    }
}
