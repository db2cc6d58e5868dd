// Stand-in for the device facts MyTV reads as Xamarin.Essentials' Device: the platform the app
// runs on and the kind of device, written from MyTV's calls. The host sets them from its app and
// device when it sets the app up.
namespace Xamarin.Essentials
{
    public static class Device
    {
        public static string RuntimePlatform { get; set; }

        public static string Idiom { get; set; }
    }
}
