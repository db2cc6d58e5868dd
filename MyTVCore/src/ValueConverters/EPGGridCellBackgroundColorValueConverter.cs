/*
 * A bool-to-colour converter for programme guide cell backgrounds; it adds only an empty
 * constructor.
 */
using System.Runtime.CompilerServices;
using MvvmCross.Plugin.Color;

namespace MyTV.Core.ValueConverters
{
    public class EPGGridCellBackgroundColorValueConverter : MvxColorValueConverter<bool>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EPGGridCellBackgroundColorValueConverter()
        {
        }
    }
}
