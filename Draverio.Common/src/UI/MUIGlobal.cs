/*
 * Holds one shared set of tool bar and context menu brushes and fonts, seeded from the system's
 * colours and menu font. ApplyFontAndColor overwrites them from the colour and font systems, where
 * each looked-up value replaces the current one only when found. It then raises a single
 * PropertyChanged for all properties, so bound controls restyle at once.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The brushes and fonts that tool bars and context menus of every part share. Now exists
    /// from the start with plain defaults (other classes read it in their static initialisers);
    /// ApplyFontAndColor takes the values of the tool bar and submenu entries of the colour and
    /// font systems (App.RS, App.FS) and tells bindings through PropertyChanged.
    /// </summary>
    public class MUIGlobal : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once during type initialisation and never replaced, so bindings to it stay valid
        /// across every ApplyFontAndColor call.
        /// </summary>
        public static MUIGlobal Now { get; } = new MUIGlobal();

        public Brush ToolBarBackground { get; private set; } = SystemColors.ControlBrush;
        public Brush ToolBarForeground { get; private set; } = SystemColors.ControlTextBrush;

        public Brush ContextMenuBackground { get; private set; } = SystemColors.MenuBrush;
        public Brush ContextMenuBorderBrush { get; private set; } = SystemColors.ActiveBorderBrush;
        public Brush ContextMenuForeground { get; private set; } = SystemColors.MenuTextBrush;
        public Brush ContextMenuForegroundMouseEnter { get; private set; } = SystemColors.MenuTextBrush;
        public Brush ContextMenuForegroundMouseDown { get; private set; } = SystemColors.MenuTextBrush;
        public FontFamily ContextMenuFontFamily { get; private set; } = SystemFonts.MenuFontFamily;
        public double ContextMenuFontSize { get; private set; } = SystemFonts.MenuFontSize;
        public FontStyle ContextMenuFontStyle { get; private set; } = SystemFonts.MenuFontStyle;
        public FontWeight ContextMenuFontWeight { get; private set; } = SystemFonts.MenuFontWeight;
        public FontStretch ContextMenuFontStretch { get; private set; } = FontStretches.Normal;

        public void ApplyFontAndColor()
        {
            // The null-conditional chain and ?? keep the current brush when App.RS is null or has
            // no entry, so a repeated call with fewer settings never resets to the system default.
            ToolBarBackground = App.RS?[Enum_ColorUsage.ToolBar, Enum_ColorStatus.Background]?.Brush ?? ToolBarBackground;
            ToolBarForeground = App.RS?[Enum_ColorUsage.ToolBar, Enum_ColorStatus.Foreground]?.Brush ?? ToolBarForeground;
            ContextMenuBackground = App.RS?[Enum_ColorUsage.Submenu, Enum_ColorStatus.Background]?.Brush ?? ContextMenuBackground;
            ContextMenuBorderBrush = App.RS?[Enum_ColorUsage.Submenu, Enum_ColorStatus.Border]?.Brush ?? ContextMenuBorderBrush;
            FontUnit font = App.FS?[Enum_FontUsage.Submenu, Enum_FontStatus.Default];
            if (font != null)
            {
                ContextMenuForeground = font.Foreground ?? ContextMenuForeground;
                // Unlike the foreground, these font values are taken as they come whenever a
                // default submenu font exists.
                ContextMenuFontFamily = font.Family;
                ContextMenuFontSize = font.FontSize;
                ContextMenuFontStyle = font.Style;
                ContextMenuFontWeight = font.Weight;
                ContextMenuFontStretch = font.Stretch;
            }
            // Falls back to ContextMenuForeground as just set above, not to its own previous
            // value; with no MouseOver entry the hover colour equals the plain menu text colour,
            // so this must run after the foreground is assigned.
            ContextMenuForegroundMouseEnter = App.FS?[Enum_FontUsage.Submenu, Enum_FontStatus.MouseOver]?.Foreground ?? ContextMenuForeground;
            ContextMenuForegroundMouseDown = App.FS?[Enum_FontUsage.Submenu, Enum_FontStatus.MouseDown]?.Foreground ?? ContextMenuForeground;
            // An empty property name tells WPF bindings that every property of this object
            // changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
