/*
 * Supplies a table's rows and raises DidScroll on each scroll callback, but only while the table
 * has at least one visible cell.
 */
using System;
using MelviTra.Components.Apple.TableView;
using MelviTra.Components.Apple.TableView.Sources;
using MelviTra.Contracts.Core.Views;
using CoreGraphics;
using Foundation;
using MyTV.Core.ViewModels;
using UIKit;

namespace MyTV.Apple.Views.EPG
{
    public class EPGGridTableViewSource : LoadableEntityTableViewSource
    {
        public event EventHandler DidScroll;
        public override void Scrolled(UIScrollView scrollView)
        {
            var visibleCells = TableView.VisibleCells;
            // A null or empty VisibleCells array, such as in an empty table, raises no event.
            if (visibleCells != null && visibleCells.Length > 0)
            {
                DidScroll?.Invoke(this, EventArgs.Empty); // Raise event
            }
        }

        private void Setup()
        {
        }
    }
}
