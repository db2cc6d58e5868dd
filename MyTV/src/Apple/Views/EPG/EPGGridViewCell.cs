/*
 * Draws one programme in the EPG grid as a collection cell, showing the item view model's Name in
 * a label inside a container view. The container is inset 3 points from the left and right edges
 * and fills the full height. Focus and Unfocus only toggle the hidden state of a highlight view
 * inside the container. Setup adds the views before binding them, so the bound label is already in
 * place.
 */
using MelviTra.Components.Apple;
using MelviTra.Components.Core.Views;
using MelviTra.Contracts.Apple;
using MelviTra.Contracts.Apple.Views;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Binding.Views;
using MyTV.Core.ViewModels;
using UIKit;

namespace MyTV.Apple.Views.EPG
{
    public partial class EPGGridViewCell : MvxCollectionViewCell, IHighlightable
    {
        public override void UpdateConstraints()
        {
            base.UpdateConstraints();

            // The 3 point side insets leave a 6 point gap between two programmes that sit side by
            // side.
            ContentView.AddConstraints(
                programmeContainerView.AtLeftOf(ContentView, 3),
                programmeContainerView.AtRightOf(ContentView, 3),
                programmeContainerView.AtTopOf(ContentView, 0),
                programmeContainerView.AtBottomOf(ContentView, 0)
                );
        }

        public void Focus()
        {
            // Showing the highlight view is the whole focus effect; the label stays unchanged.
            programmeHighlighedView.Hidden = false;
        }

        public void Unfocus()
        {
            programmeHighlighedView.Hidden = true;
        }

        private void Setup()
        {
            SetupViews();
            SetupBindings();
        }

        private void SetupViews()
        {
            ContentView.AddSubview(programmeContainerView);
            // The highlight view is added before the label, so the label is drawn on top of it and
            // stays readable while focused.
            programmeContainerView.Add(programmeHighlighedView);
            programmeContainerView.Add(programmeNameLabel);
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<EPGGridViewCell, EPGGridItemViewModel>();

            set.Bind(programmeNameLabel).For(v => v.Text).To(vm => vm.Name);
            set.Apply();
        }

        private void UpdateHighlighting()
        {
        }
    }
}
