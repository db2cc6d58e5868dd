namespace MyTV.ServiceModel
{
    /// <summary>
    /// Country is held as a plain string, not as a Country model.
    /// </summary>
    public class FreeIptvEntry : BaseServiceModel
    {
        private string _country;
        private string _playlistName;
        private string _url;

        // P - PROPERTIES
        // ---------------------------

        public string Country { get => _country; set => _country = value; }

        public string PlaylistName { get => _playlistName; set => _playlistName = value; }

        /// <summary>
        /// The address the list is downloaded from.
        /// </summary>
        public string Url { get => _url; set => _url = value; }
    }
}
