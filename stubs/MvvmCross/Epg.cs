// Stand-in for MvvmCross's Color plugin: the colour value converter base the EPG grid's cell
// converters derive from, written from their declarations.
using MvvmCross.Converters;

namespace MvvmCross.Plugin.Color
{
    public abstract class MvxColorValueConverter<T> : MvxValueConverter<T, System.Drawing.Color>
    {
    }
}
