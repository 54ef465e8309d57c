/*
 * Reads font settings from App.FS and colour resources from App.RS and applies them to an
 * MDataGrid in one ApplyConfig call. The grid gets a positional list of twenty brushes as
 * BrushList. It also gets the data font's size, family, style, stretch and weight. The header
 * font's typeface and size go to the ruler. Fonts or resources that fail to resolve leave null
 * brush entries or skip that font step.
 */
namespace Draverio.Simulate
{
    using Draverio.Common;
    using Draverio.Common.UI;
    using Draverio.Common.UI.Colors;
    using Draverio.Common.UI.Fonts;
    using System.Collections.Generic;
    using System.Windows.Media;

    public class DataGridConfigurator
    {
        public void ApplyConfig(MDataGrid dg)
        {
            FontUnit DataFont = App.FS[Enum_FontUsage.DataView, Enum_FontStatus.Normal];
            FontUnit HeaderFont = App.FS[Enum_FontUsage.DataHeader, Enum_FontStatus.Normal];
            FontUnit TipHeaderFont = App.FS[Enum_FontUsage.DataHeader, Enum_FontStatus.Shine];
            // Each Add fills one slot, and a missing resource or font adds null instead of being
            // skipped, so every later entry keeps its index.
            List<Brush> Brushes = new List<Brush>();
            List<System.Windows.Media.SolidColorBrush> shines = new List<System.Windows.Media.SolidColorBrush>();
            GradientStopCollection gsc = new GradientStopCollection();
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectNormalFrameLine, Enum_ColorStatus.Disable]?.Brush);
            Brushes.Add(DataFont?.Foreground);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectNormalFrameLine, Enum_ColorStatus.Shine]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectNormalDrawing, Enum_ColorStatus.Disable]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectNormalDrawing, Enum_ColorStatus.Normal]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectNormalDrawing, Enum_ColorStatus.Shine]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectCurrentFrameLine, Enum_ColorStatus.Disable]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectCurrentFrameLine, Enum_ColorStatus.Normal]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectCurrentFrameLine, Enum_ColorStatus.Shine]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectCurrentDrawing, Enum_ColorStatus.Disable]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectCurrentDrawing, Enum_ColorStatus.Normal]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_SelectCurrentDrawing, Enum_ColorStatus.Shine]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_MultiSelectDrawing, Enum_ColorStatus.Disable]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_MultiSelectDrawing, Enum_ColorStatus.Normal]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_MultiSelectDrawing, Enum_ColorStatus.Shine]?.Brush);
            // Slot 15 is a placeholder; it stays null unless both background colours below resolve
            // and it is replaced by a gradient.
            Brushes.Add(null);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_Background, Enum_ColorStatus.Shine]?.Brush);
            Brushes.Add(App.RS[Enum_ColorUsage.Grid_Background, Enum_ColorStatus.Lock]?.Brush);
            Brushes.Add(HeaderFont?.Foreground);
            Brushes.Add(TipHeaderFont?.Foreground);
            // The `as SolidColorBrush` cast yields null for any other brush type, so only solid
            // colours can feed the gradient and anything else leaves slot 15 null.
            shines.Add(App.RS[Enum_ColorUsage.Grid_Background, Enum_ColorStatus.Window]?.Brush as SolidColorBrush);
            shines.Add(App.RS[Enum_ColorUsage.Grid_Background, Enum_ColorStatus.Grid]?.Brush as SolidColorBrush);
            if (shines[0] != null && shines[1] != null)
            {
                gsc.Add(new GradientStop(shines[0].Color, 0));
                gsc.Add(new GradientStop(shines[1].Color, 1));
                // Relative points (0,0) to (0,1) run the gradient top to bottom, from the Window
                // background colour at the top to the Grid background colour at the bottom.
                Brushes[15] = new LinearGradientBrush(gsc) { StartPoint = new System.Windows.Point(0, 0), EndPoint = new System.Windows.Point(0, 1) };
            }
            dg.BrushList = Brushes;

            // When the data font does not resolve, the grid keeps whatever font it already had.
            if (DataFont != null)
            {
                dg.FontSize = DataFont.FontSize;
                dg.FontFamily = DataFont.Family;
                dg.FontStyle = DataFont.Style;
                dg.FontStretch = DataFont.Stretch;
                dg.FontWeight = DataFont.Weight;
            }
            if (HeaderFont != null)
            {
                // The ruler takes typeface and size only; TipHeaderFont contributes nothing but
                // its foreground brush in slot 19.
                dg.SetRulerFont(HeaderFont.Typeface, HeaderFont.FontSize);
            }
        }
    }
}
