using MelviTra.RestService;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Drawing;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base on boarding view model class.
    /// </summary>
    public abstract class BaseOnBoardingViewModel : MvxNavigationViewModel, IMvxViewModel<Rectangle>
    {
        /// <summary>
        /// Gets the rectangle.
        /// </summary>
        /// <value>The rectangle.</value>
        public Rectangle Rectangle { get; private set; }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public void Prepare(Rectangle parameter)
        {
            // Rectangle is a struct, so this stores a copy of the value passed at navigation.
            // Unlike the other Prepare overrides, base.Prepare is not called.
            Rectangle = parameter;
        }
    }
}
