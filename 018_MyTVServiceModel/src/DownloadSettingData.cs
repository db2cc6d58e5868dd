namespace MyTV.ServiceModel
{
    // D - DOWNLOAD SETTING DATA
    // -----------------------

    public class DownloadSettingData
    {
        // F - FIELDS
        // -----------------------

        private string _downloadPath;
        /// <summary>
        /// This is a plain class, not a BaseServiceModel, so it has no Id and no protobuf helper.
        /// </summary>
        private bool _isWifiOnly;

        // P - PROPERTIES
        // -----------------------

        public string DownloadPath { get => _downloadPath; set => _downloadPath = value; }

        public bool IsWifiOnly { get => _isWifiOnly; set => _isWifiOnly = value; }
    }
}
