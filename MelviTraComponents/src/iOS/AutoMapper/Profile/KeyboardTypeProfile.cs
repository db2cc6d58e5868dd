/*
 * Registers AutoMapper conversions between UIKit keyboard types and the core KeyboardType enum,
 * one map per direction. Each map is a single ConvertUsing lambda whose switch returns the
 * matching value, so AutoMapper does no member-wise mapping for these enums. The two switches are
 * not mirror images, so whether a value survives a round trip depends on which side it starts
 * from.
 */
using System;
using AutoMapper;
using MelviTra.Components.Apple.Utilities.Mapping.TypeConverter;
using UIKit;
using MvvmCross.IoC;

using MelviTra.Contracts.Core.Common.Input;
using MelviTra.Components.Events;
using MelviTra.Components.Apple.Events;

namespace MelviTra.Components.iOS.AutoMapper.Profile
{
    public class KeyboardTypeProfile : global::AutoMapper.Profile
    {
        public KeyboardTypeProfile()
        {

            /*
             * Apple -> Core
             */
            CreateMap<UIKeyboardType, MelviTra.Contracts.Core.Common.Input.KeyboardType>()
                .ConvertUsing(src =>
                {
                    // Only the listed keyboard types map to core values. Any other value
                    // throws NotSupportedException.
                    switch (src)
                    {
                        // ASCIICapable always maps back to Default. As a result, core Email does
                        // not survive a round trip: Email becomes ASCIICapable, which comes back
                        // as Default.
                        case UIKeyboardType.Default:
                        case UIKeyboardType.ASCIICapable:
                            // Worked case: core Default goes out as ASCIICapable, which lands on
                            // this shared return and comes back as Default, so Default is the one
                            // collapsed value that round-trips intact.
                            return(MelviTra.Contracts.Core.Common.Input.KeyboardType.Default);
                        case UIKeyboardType.EmailAddress:
                            return(MelviTra.Contracts.Core.Common.Input.KeyboardType.Email);
                        case UIKeyboardType.URL:
                            return(MelviTra.Contracts.Core.Common.Input.KeyboardType.Url);
                        case UIKeyboardType.NumbersAndPunctuation:
                            return(MelviTra.Contracts.Core.Common.Input.KeyboardType.NumbersAndPunctuation);
                        case UIKeyboardType.NumberPad:
                            return(MelviTra.Contracts.Core.Common.Input.KeyboardType.NumberPad);
                        case UIKeyboardType.PhonePad:
                            return(MelviTra.Contracts.Core.Common.Input.KeyboardType.PhonePad);
                        default:
                            // UIKit values without a case, such as DecimalPad or WebSearch, end
                            // here, so a field set to one of them cannot be mapped to core.
                            throw new NotSupportedException("Keyboard not supported");
                    }
                })
            ;

            /*
             * Core -> Apple
             */
            CreateMap<MelviTra.Contracts.Core.Common.Input.KeyboardType, UIKeyboardType>()
                .ConvertUsing(src =>
                {
                    switch (src)
                    {
                        // Default and Email both become ASCIICapable.
                        case MelviTra.Contracts.Core.Common.Input.KeyboardType.Default:
                        case MelviTra.Contracts.Core.Common.Input.KeyboardType.Email:
                            // Core never produces UIKeyboardType.Default, so the UIKit Default
                            // case in the other map only handles values that were set outside this
                            // conversion.
                            return(UIKeyboardType.ASCIICapable);
                         // These four cases map one to one in both directions, so
                         // NumbersAndPunctuation, Url, NumberPad and PhonePad each survive a round
                         // trip unchanged.
                         case MelviTra.Contracts.Core.Common.Input.KeyboardType.NumbersAndPunctuation:
                            return(UIKeyboardType.NumbersAndPunctuation);
                        case MelviTra.Contracts.Core.Common.Input.KeyboardType.Url:
                            return(UIKeyboardType.URL);
                        case MelviTra.Contracts.Core.Common.Input.KeyboardType.NumberPad:
                            return(UIKeyboardType.NumberPad);
                        case MelviTra.Contracts.Core.Common.Input.KeyboardType.PhonePad:
                            return(UIKeyboardType.PhonePad);
                        // Core values not listed here throw. A new core keyboard type needs a case
                        // in both maps.
                        default:
                            // Both maps throw the same message, so the stack trace, not the text,
                            // shows which direction failed.
                            throw new NotSupportedException("Keyboard not supported");
                    }
                })
            ;
        }
    }
}
