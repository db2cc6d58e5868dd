using System;

namespace MelviTra.Contracts.Core.Player
{
    /// <summary>
    /// A media player: plays a URI, pauses, resumes and stops.
    /// </summary>
    public interface IPlayer
    {
        bool IsPlaying { get; }

        void Play(Uri uri);

        void Resume();

        void Pause();

        void Stop();
    }
}
