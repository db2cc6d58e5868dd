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

        public string Country { set => _country = value; }

        public string PlaylistName { set => _playlistName = value; }
    }
}
