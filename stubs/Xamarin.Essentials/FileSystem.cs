// Stand-in for Xamarin.Essentials' FileSystem: the folder of the app's own files on the phone,
// written from MyTV's calls. The host points it at its data folder when it sets the app up.
namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory { get; set; }
    }
}
