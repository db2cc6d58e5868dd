/*
 * Search bar that draws a rounded, colored border around its inner text field. It searches two
 * levels down its subview tree for the text field and restyles it at construction and again on
 * every layout pass, so a new border color takes effect on the next layout.
 */
using CoreGraphics;
using UIKit;

namespace MelviTra.Components.iOS.Views
{
    public class BorderedSearchBar : UISearchBar
    {
        #region Fields

        UIColor borderColor;

        #endregion

        #region Properties

        public UIColor BorderColor { set { borderColor = value; SetNeedsLayout(); } }

        #endregion

        #region Contructors

        public BorderedSearchBar() => Setup();

        #endregion

        #region Methods

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            // Restyling after base layout uses the text field's final height for the corner
            // radius.
            Setup();
        }

        void Setup()
        {
            foreach (var v in Subviews)
            {
                foreach (var t in v.Subviews)
                {
                    if (t is UITextField tf)
                    {
                        SetupTextField(tf);
                        break;
                    }
                }
            }
        }

        void SetupTextField(UITextField textField)
        {
            textField.BackgroundColor = UIColor.Clear;
            textField.Layer.BorderColor = borderColor?.CGColor;
            // Half the height makes the ends fully round, e.g. a 36-point-high field gets a radius
            // of 18.
            textField.Layer.CornerRadius = textField.Frame.Height / 2;
            textField.Layer.BorderWidth = 2;
        }

        #endregion
    }
}
