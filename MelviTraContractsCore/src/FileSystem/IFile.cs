using System.IO;

namespace MelviTra.Contracts.Core.FileSystem
{
    /// <summary>
    /// The files of the app's file system.
    /// </summary>
    public interface IFile
    {
        Stream OpenRead(string path);
        byte[] ReadAllBytes(string path);
    }
}
