/*
 * Adds on-boarding child views beside a target view with a size, or in a rectangle, and removes
 * them all.
 */
using System.Drawing;

namespace MyTV.Core.Contracts
{
    public interface IOnBoardingView<in TView>
    {
        void Add(IOnBoardingChildView childView, TView targetView, Size size);
        void Add(IOnBoardingChildView childView, Rectangle rectangle);
        void RemoveAll();
    }
}
