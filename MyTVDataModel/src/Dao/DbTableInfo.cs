namespace MyTV.DataModel.Dao
{
    /// <summary>
    /// A DAO of the PRAGMA_TABLE_INFO table
    /// </summary>
    internal class DbTableInfo
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the notnull.
        /// </summary>
        /// <value>
        /// The notnull.
        /// </value>
        public string NotNull { get; set; }
    }
}
