/*
 * Five placements an on-boarding child view reports through its Direction.
 */
namespace MyTV.Core.Enums
{
    public enum OnBoardingTargetDirection
    {
        Top,
        Left,
        Bottom,
        Right,
        Center
    }
}
