/*
 * Nullable DateTime-to-string converter whose body adds nothing to its base class.
 */
using System;
using MvvmCross.Converters;

namespace MelviTra.Components.Core.ValueConverters
{
    public class DateValueConverter : MvxValueConverter<DateTime?, string>
    {
    }
}
