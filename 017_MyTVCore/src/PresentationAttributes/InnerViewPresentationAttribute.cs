using System;
using MyTV.Services.Contracts;
using MvvmCross.Views;
using MvvmCross.Presenters.Attributes;
using MyTV.Core.ViewModels;
using MyTV.Core.Enums;

namespace MyTV.Core.PresentationAttributes
{
    /// <summary>
    /// Holds a container view type and an InnerViewType, each stored through a setter-only
    /// property.
    /// </summary>
    public class InnerViewPresentationAttribute : MvxBasePresentationAttribute
    {
        private Type containerViewType;
        private InnerViewType innerViewType;

        public Type ContainerViewType { set => containerViewType = value; }
        public InnerViewType InnerViewType { set => innerViewType = value; }
    }
}
