using System;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Core.FileSystem;
using Foundation;

namespace MelviTra.FileSystem.Apple
{
    public class AppleFileSystem : IFileSystem
    {
        /// <summary>
        /// Holds the app-group identifier, which both GroupIdentifier and GroupFolderPath read, so
        /// the two always refer to the same group.
        /// </summary>
        private readonly IFileSystemConfig fileSystemConfig;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppleFileSystem(IFileSystemConfig fileSystemConfig)
        {
            this.fileSystemConfig = fileSystemConfig;
        }

        public virtual String GroupIdentifier
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.fileSystemConfig.GroupIdentifier; }
        }

        public virtual String GroupFolderPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return NSFileManager.DefaultManager.GetContainerUrl(this.fileSystemConfig.GroupIdentifier).AbsoluteString; }
        }

        public virtual String TempPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return NSFileManager.DefaultManager.GetTemporaryDirectory().AbsoluteString;
            }
        }

        public virtual string DocumentsPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Passing true for create makes the Documents directory if it does not exist. A
                // non-null error is rethrown below as a plain Exception that carries only the
                // localized description.
                NSUrl fileUrl = NSFileManager.DefaultManager.GetUrlForDirectory(NSSearchPathDirectory.DocumentDirectory, NSSearchPathDomain.User, null, true, out NSError error);
                if (error != null)
                {
                    throw new Exception(error.LocalizedDescription);
                }
                return fileUrl.AbsoluteString;
            }
        }

        public virtual String LogPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Resolves the user-domain Library directory the same way DocumentsPath does,
                // including the throw on error.
                NSUrl fileUrl = NSFileManager.DefaultManager.GetUrlForDirectory(NSSearchPathDirectory.LibraryDirectory, NSSearchPathDomain.User, null, true, out NSError error);
                if (error != null)
                {
                    throw new Exception(error.LocalizedDescription);
                }
                return fileUrl.AbsoluteString;
            }
        }

        public virtual String DatabaseFolderPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
               // Resolves the same Library directory as LogPath, so the database folder and the
               // log folder are one place.
               return  NSFileManager.DefaultManager.GetUrlForDirectory(NSSearchPathDirectory.LibraryDirectory, NSSearchPathDomain.User, null, true, out NSError error).AbsoluteString;
            }
        }
    }
}
