namespace MelviTra.Contracts.Core.Player
{
    /// <summary>
    /// The options the player's LibVLC instance is created with.
    /// </summary>
    public interface IPlayerConfig
    {
        /// <summary>
        /// LibVLC command-line options, such as "--verbose=2".
        /// </summary>
        string[] Options { get; }
    }
}
