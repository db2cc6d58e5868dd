using System;
using System.IO;
using MelviTra.Contracts.Core.DataModel;
using MelviTra.Contracts.Core.FileSystem;

namespace MyTV.DataModel.Config
{
    /// <summary>
    /// The database manager configuration used in the database manager
    /// </summary>
    public class DatabaseManagerConfig : IDatabaseManagerConfig
    {
        private readonly IFileSystem fileSystem;

        /// <summary>
        /// Gets the database file path.
        /// </summary>
        /// <value>
        /// The database file path.
        /// </value>
        public string DatabaseFilePath { get; }

        /// <summary>
        /// Gets a value indicating whether dates are stored as ticks.
        /// </summary>
        /// <value>
        /// <c>true</c> if dates are stored as ticks; otherwise, <c>false</c>.
        /// </value>
        public bool StoreDatesAsTicks { get; }

        /// <summary>
        /// Gets the size of the batch.
        /// </summary>
        /// <value>
        /// The size of the batch.
        /// </value>
        public int BatchSize { get; }

        /// <summary>
        /// Gets the number of database operations that may run at once.
        /// </summary>
        /// <value>
        /// The number of database operations that may run at once.
        /// </value>
        public int MaxConnectionNo { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseManagerConfig"/> class.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        public DatabaseManagerConfig(IFileSystem fileSystem)
        {
            // Fails here with ArgumentNullException rather than a NullReferenceException on the
            // next line.
            this.fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            // Renaming the file or changing the folder opens a different, empty database; existing
            // data stays at the old path.
            this.DatabaseFilePath = Path.Combine(this.fileSystem.ApplicationFolder, "bill.db");
            // Dates are stored as text rather than ticks, so switching this for an existing
            // database file leaves old rows in the other format.
            this.StoreDatesAsTicks = false;
            this.BatchSize = 500;
            // The one connection serves every call, so calls take turns.
            this.MaxConnectionNo = 1;
        }
    }
}
