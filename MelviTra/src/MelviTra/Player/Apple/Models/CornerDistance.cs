/*
 * Pairs a UIKit rectangle corner with a point; both properties are write-only and store into
 * private fields.
 */
using CoreGraphics;
using UIKit;

namespace MelviTra.Player.Apple.Models
{
    public class CornerDistance
    {
        private UIRectCorner corner;

        private CGPoint cornerPoint;

        public UIRectCorner Corner
        {
            set { this.corner = value; }
        }

        public CGPoint CornerPoint
        {
            set { this.cornerPoint = value; }
        }
    }
}
