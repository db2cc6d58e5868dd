/*
 * A plain holder for download settings that does not derive from BaseServiceModel, so it has no Id
 * and no serializer helpers.
 */
namespace MyTV.ServiceModel
{
    // D - DOWNLOAD SETTING DATA
    // -----------------------

    public class DownloadSettingData
    {
        // F - FIELDS
        // -----------------------

        private string _downloadPath;
        private bool _isWifiOnly;
        private string _url;
        private string _filePath;

        // P - PROPERTIES
        // -----------------------

        public string DownloadPath { get => _downloadPath; set => _downloadPath = value; }

        /// <summary>
        /// Only a setter exists, so this flag cannot be read back through the property.
        /// </summary>
        public bool IsWifiOnly { set => _isWifiOnly = value; }

        public string Url { get => _url; set => _url = value; }

        public string FilePath { get => _filePath; set => _filePath = value; }
    }
}
