using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using MelviTra.Components.iOS;
using MelviTra.Contracts.Core.Components;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Platforms.Ios.Core;
using MyTV.Apple.ElementProviders.TvProgram;
using MyTV.Apple.ElementProviders.TvProgram.Sports;
using Serilog;
using UIKit;
using MelviTra.Components.iOS.DataBinding;

namespace MyTV.iOS
{
    /// <summary>
    /// Dark theme.
    /// </summary>
    public partial class DarkTheme : ITheme
    {
        private readonly Color BarTintColorValue = FromHex(0x202020);
        private readonly Color TintColorValue = FromHex(0xD42228);
        private readonly Color BackgroundColorValue = FromHex(0x202020);
        private readonly Color SeparatorColorValue = FromHex(0x252525);
        private readonly Color PrimaryTextColorValue = FromHex(0xAAAAAA);
        private readonly Color SecondaryTextColorValue = FromHex(0x414141);
        private readonly Color SplashBackgroundColorValue = FromHex(0x202020);
        private readonly Color HighlightColorValue = FromHex(0xD42228);
        private readonly Color CellSelectedColorValue = FromHex(0x292929);
        private readonly KeyboardStyle KeyboardStyleValue = KeyboardStyle.Dark;
        private readonly Color TimeIndicatorBackgroundValue = FromHex(0x494949);

        /// <summary>
        /// Gets the bar tint color.
        /// </summary>
        /// <value>The color of the bar tint.</value>
        public Color BarTintColor { get; } = FromHex(0x202020);

        /// <summary>
        /// Gets the color of the tint.
        /// </summary>
        /// <value>The color of the tint.</value>
        public Color TintColor { get; } = FromHex(0xD42228);

        /// <summary>
        /// Gets the color of the background.
        /// </summary>
        /// <value>The color of the background.</value>
        public Color BackgroundColor { get; } = FromHex(0x202020);

        /// <summary>
        /// Gets the color of the separator.
        /// </summary>
        /// <value>The color of the separator.</value>
        public Color SeparatorColor { get; } = FromHex(0x252525);

        /// <summary>
        /// Gets the color of the primary text.
        /// </summary>
        /// <value>The color of the primary text.</value>
        public Color PrimaryTextColor { get; } = FromHex(0xAAAAAA);

        /// <summary>
        /// Gets the color of the secondary text.
        /// </summary>
        /// <value>The color of the secondary text.</value>
        public Color SecondaryTextColor { get; } = FromHex(0x414141);

        /// <summary>
        /// Gets the color of the splash background.
        /// </summary>
        /// <value>The color of the splash background.</value>
        public Color SplashBackgroundColor { get; } = FromHex(0x202020);

        /// <summary>
        /// Gets the color of the highlight.
        /// </summary>
        /// <value>The color of the highlight.</value>
        public Color HighlightColor { get; } = FromHex(0xD42228);

        /// <summary>
        /// Gets the color of the cell selected.
        /// </summary>
        /// <value>The color of the cell selected.</value>
        public Color CellSelectedColor { get; } = FromHex(0x292929);

        /// <summary>
        /// Gets the keyboard style.
        /// </summary>
        /// <value>The keyboard style.</value>
        public KeyboardStyle KeyboardStyle { get; } = KeyboardStyle.Dark;

        /// <summary>
        /// Gets the color of the time indicator background.
        /// </summary>
        /// <value>The color of the time indicator background.</value>
        public Color TimeIndicatorBackgroundColor { get; } = FromHex(0x494949);

        /// <summary>
        /// Apply this theme.
        /// </summary>
        public void Apply()
        {
            // Appearance proxies only affect views created after this call, so Apply has to run
            // before the first navigation or tab bar is built.
            UINavigationBar.Appearance.BarStyle = UIBarStyle.Default;
            UINavigationBar.Appearance.TintColor = TintColor.ToNativeColor();
            UINavigationBar.Appearance.BarTintColor = BarTintColor.ToNativeColor();

            // MvxTabBarViewController
            UITabBar.Appearance.BarStyle = UIBarStyle.Default;
            UITabBar.Appearance.BarTintColor = BarTintColor.ToNativeColor();
            // An empty image is assigned as the tab bar shadow image, so no default shadow image
            // is drawn.
            UITabBar.Appearance.ShadowImage = new UIImage();

            // Also for ContentView
            CrossPlatformizationAppDelegate.ContentBackgroundColor = BackgroundColor.ToNativeColor();

            // Also for some specific calendar cells with different color
            CrossPlatformizationAppDelegate.SecondaryBackgroundColor = BarTintColor.ToNativeColor();
            // Cell selection uses HighlightColor, the same red as TintColor.
            CrossPlatformizationAppDelegate.CellSelectionColor = HighlightColor.ToNativeColor();

            // When the mapper or its RequestedTypes is null, the sequence is empty and nothing is
            // unregistered.
            DarkTheme.UnmapForTypes(CrossPlatformizationAppDelegate.TableViewMapper?.RequestedTypes ?? Enumerable.Empty<Type>());

            // TryResolve leaves logger null when no ILogger is registered, so AttachCreators can
            // receive null.
            Mvx.IoCProvider.TryResolve<ILogger>(out var logger);
            MelviTra.Components.iOS.Cells.CellCreatorFactory.AttachCreators(logger);
        }

        /// <summary>
        /// Removes each type from the non-public static Mapper field of MvvmCross's own
        /// MvxTouchElementProvider. It is found by reflection via the assembly two base types above
        /// the local MvxTouchElementProvider. If that type or field is not found, or the value is
        /// not an ElementTypeMapper, the type is skipped silently.
        /// </summary>
        private static void UnmapForTypes(System.Collections.Generic.IEnumerable<Type> types)
        {
            foreach (var type in types)
            {
                // Each ?. yields null instead of throwing when a base type, the named type or the
                // field is absent.
                var fieldInfo = typeof(MvxTouchElementProvider)
                    .BaseType?
                    .BaseType?
                    .Assembly
                    .GetType("MvvmCross.Platforms.Ios.Binding.Views.MvxTouchElementProvider")?
                    .GetField("Mapper", BindingFlags.NonPublic | BindingFlags.Static);
                // GetValue(null) reads a static field. The pattern match rejects both null and any
                // other mapper type.
                if (fieldInfo?.GetValue(null) is ElementTypeMapper mapper)
                {
                    mapper.Unregister(type);
                }
            }
        }
    }
}
