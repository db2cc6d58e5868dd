/*
 * Operating system family of a device; Unknown is zero, so it is the default.
 */
namespace MelviTra.ServiceModel.Core.Enums
{
    public enum DevicePlatform
    {
        Unknown,
        Ios,
        Android, 
        Tvos, 
        Macos
    }
}
