/*
 * Declares an iOS view presenter that adds nothing of its own to the MvvmCross sidebar presenter
 * it extends.
 */
using System.Net.Http;
using MelviTra.Components.iOS;
using MyTV.Client.Shared;
using MyTV.Core.ViewModels.Main;
using MvvmCross.Base;
using MvvmCross.Views;
using MyTV.iOS.Controllers;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using MvvmCross.Plugin.Sidebar;
using UIKit;

namespace MyTV.iOS.ViewPresenters
{
    /// <summary>
    /// With an empty body, every presentation request runs the inherited sidebar presenter behavior
    /// unchanged.
    /// </summary>
    public class SidebarPresenter : MvxSidebarPresenter
    {

    }
}
