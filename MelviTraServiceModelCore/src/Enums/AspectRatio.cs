/*
 * Picture aspect ratio choices: Fill, or a fixed 16:9, 16:10 or 4:3.
 */
namespace MelviTra.ServiceModel.Core.Enums
{
    public enum AspectRatio
    {
        Fill,
        _16_9,
        _16_10,
        _4_3
    }
}
