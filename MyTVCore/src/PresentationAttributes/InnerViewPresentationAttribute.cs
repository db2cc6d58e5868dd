using System;
using MvvmCross.Views;
using MvvmCross.Presenters.Attributes;
using MyTV.Core.ViewModels;
using MyTV.Core.Enums;

namespace MyTV.Core.PresentationAttributes
{
    /// <summary>
    /// Holds a container view type and an InnerViewType, each stored through its own
    /// property.
    /// </summary>
    public class InnerViewPresentationAttribute : MvxBasePresentationAttribute
    {
        private Type containerViewType;
        private InnerViewType innerViewType;

        public Type ContainerViewType { get => containerViewType; set => containerViewType = value; }
        public InnerViewType InnerViewType { get => innerViewType; set => innerViewType = value; }
    }
}
