/*
 * Value type for a rectangle's position and size as four doubles, set by the constructor or by
 * write-only properties.
 */
namespace MyTV.Core.Models
{
    public struct Rect
    {
        private double x;
        private double y;
        private double width;
        private double height;

        public double X { set => x = value; }
        public double Y { set => y = value; }
        public double Width { set => width = value; }
        public double Height { set => height = value; }

        /// <summary>
        /// Takes the values in x, y, width, height order; Rect(0, 0, 10, 5) gives width 10 and
        /// height 5.
        /// </summary>
        public Rect(double x, double y, double width, double height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
