namespace MelviTra.Contracts.Core.DataModel
{
    /// <summary>
    /// Where the database lives and how the database manager uses it.
    /// </summary>
    public interface IDatabaseManagerConfig
    {
        /// <summary>
        /// The database file the manager opens.
        /// </summary>
        string DatabaseFilePath { get; }

        /// <summary>
        /// True when dates are stored as ticks rather than as text.
        /// </summary>
        bool StoreDatesAsTicks { get; }

        /// <summary>
        /// How many rows a bulk write handles at a time.
        /// </summary>
        int BatchSize { get; }

        /// <summary>
        /// How many database operations may run at once.
        /// </summary>
        int MaxConnectionNo { get; }
    }
}
