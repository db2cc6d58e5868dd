namespace MelviTra.Contracts.Core.FileSystem
{
    /// <summary>
    /// The folders of the app's file system.
    /// </summary>
    public interface IDirectory
    {
        string[] GetFiles(string path);
        string[] GetDirectories(string path);
        string[] GetFileSystemEntries(string path);
        bool Exists(string path);
        void Create(string path);
    }
}
