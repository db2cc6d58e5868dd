using System;

namespace MelviTra.ServiceModel.Core
{
    /// <summary>
	/// Represent A Download Entry Localizer Data Binding.
    /// </summary>
    public class DownloadingItem
    {
        /// <summary>
        /// Values are stored unchecked, and Id may stay null.
        /// </summary>
        string _name;
        Guid? _id;
        string _urn;

        #region Public Properties

        public string Name { get => _name; set => _name = value; }

        public Guid? Id { get => _id; set => _id = value; }

        public string EntityUrn { get => _urn; set => _urn = value; }

        #endregion
    }
}
