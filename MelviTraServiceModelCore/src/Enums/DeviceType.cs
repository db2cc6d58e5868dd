/*
 * Kind of hardware device; Unknown is zero, so it is the default.
 */
namespace MelviTra.ServiceModel.Core.Enums
{
    public enum DeviceType
    {
        Unknown,
        Iphone, 
        Ipad, 
        AppleTv,
        Android, 
        AndroidTv,
        Mac
    }
}
