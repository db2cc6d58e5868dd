namespace MyTV.ServiceModel
{
    /// <summary>
    /// Country is held as a plain string, not as a Country model.
    /// </summary>
    public class FreeIptvEntry : BaseServiceModel
    {
        private string _country;
        private string _playlistName;

        // P - PROPERTIES
        // ---------------------------

        public string Country { get => _country; set => _country = value; }

        public string PlaylistName { get => _playlistName; set => _playlistName = value; }
    }
}
