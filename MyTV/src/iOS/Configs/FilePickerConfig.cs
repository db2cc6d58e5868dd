/*
 * Gives the file picker a fixed list of four uniform type identifiers that limit which documents
 * can be chosen.
 */
using MelviTra.Contracts.Core.FileSystem;

namespace MyTV.iOS.Configs
{
    public class FilePickerConfig : IFilePickerConfig
    {
        /// <summary>
        /// AllowedUtis returns this same array on every read, so writing into it changes the list
        /// for every later reader.
        /// </summary>
        private readonly string[] allowedUtis = new[]
        {
            "public.content",
            "public.json",
            "public.text",
            "public.data"
        };

        /// <summary>
        /// Must be UTTypeContent, UTTypeCompositeContent, UTTypePDF, UTTypeImage ...
        /// http://developer.apple.com/library/ios/#DOCUMENTATION/MobileCoreServices/Reference/UTTypeRef/Reference/reference.html#//apple_ref/doc/constant_group/System_Declared_Uniform_Type_Identifiers
        /// eg new string[] { "public.content" }
        /// </summary>
        public string[] AllowedUtis => allowedUtis;
    }
}
