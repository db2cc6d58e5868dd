using System;

namespace MelviTra.ServiceModel.Core
{
    /// <summary>
	/// Represent A Download Entry Localizer Data Binding.
    /// </summary>
    public class DownloadingItem
    {
        /// <summary>
        /// All members are write-only. Values are stored unchecked, and Id may stay null.
        /// </summary>
        string _name;
        Guid? _id;
        string _urn;

        #region Public Properties

        public string Name { set => _name = value; }

        public Guid? Id { set => _id = value; }

        public string EntityUrn { set => _urn = value; }

        #endregion
    }
}
