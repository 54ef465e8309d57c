/*
 * Copies the user's color and font settings for element tables onto the ListGrid view types.
 * Colors come from RS and text brushes from FS, each looked up by usage and status. Ruler usages
 * feed MListGridView0Y, MListGridViewX0 and MListGridView00; the plain, selected, multi-selected
 * and unfocused element table usages feed MListGridView. Each lookup is null-conditional and each
 * property is written only when a brush is found, so a missing entry leaves the previous value in
 * place.
 */
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.View.Mains.ValLists.Interactions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static Draverio.Common.App;
using Draverio.Common.UI.ListGrids;

namespace Draverio.View.Mains.ValLists
{
    /// <summary>
    /// Holds no fields, so each call rereads every setting.
    /// </summary>
    public class ListGridConfigurator
    {
        /// <summary>
        /// Each step checks only its own lookup, so a partial set of settings applies what exists
        /// and skips the rest.
        /// </summary>
        public void ApplyConfig()
        {
            // ListGrid.*_Defaultの値を、色のグラデーションに変更する
            var defcol_gras = RS[Enum_ColorUsage.ElementTable_Ruler, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            var defcol_gred = RS[Enum_ColorUsage.ElementTable_Ruler, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            // The gradient needs both ends as SolidColorBrush because only their Color values are
            // used; if either is missing or is another brush type, the three ruler backgrounds
            // keep their previous value.
            if (defcol_gras != null && defcol_gred != null)
            {
                var lingrad = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(defcol_gras.Color, 0),
                    new GradientStop(defcol_gred.Color, 1),
                });
                // In relative coordinates, (0,0) to (0,1) runs the gradient from top to bottom,
                // with Gradient0 at the top and Gradient1 at the bottom.
                lingrad.StartPoint = new Point(0, 0);
                lingrad.EndPoint = new Point(0, 1);
                // One brush instance is assigned to all three ruler views.
                MListGridView0Y.Background_Default = lingrad;
                MListGridViewX0.Background_Default = lingrad;
                MListGridView00.Background_Default = lingrad;
            }

            // ListGrid.Foreground_Defaultの値を、色に変更する
            var defcol_for = FS[Enum_FontUsage.ElementTable_Ruler, Enum_FontStatus.Default]?.Foreground;
            if (defcol_for != null)
            {
                // Ruler text color goes to 0Y and X0 only; MListGridView00 gets backgrounds and
                // borders from this method but no foreground.
                MListGridView0Y.Foreground_Default = defcol_for;
                MListGridViewX0.Foreground_Default = defcol_for;
            }

            // ListGrid.*_MouseDownの値を、色に変更する
            var mdcol_back = RS[Enum_ColorUsage.ElementTable_Ruler, Enum_ColorStatus.MouseDown]?.Brush;
            if (mdcol_back != null)
            {
                // The mouse-down background is assigned as stored, with no gradient conversion, on
                // all three ruler views.
                MListGridView0Y.Background_MouseDown = mdcol_back;
                MListGridViewX0.Background_MouseDown = mdcol_back;
                MListGridView00.Background_MouseDown = mdcol_back;
            }

            // ListGrid.*_MouseDownの値を、色に変更する
            var mdcol_for = FS[Enum_FontUsage.ElementTable_Ruler, Enum_FontStatus.MouseDown]?.Foreground;
            if (mdcol_for != null)
            {
                MListGridView0Y.Foreground_MouseDown = mdcol_for;
                MListGridViewX0.Foreground_MouseDown = mdcol_for;
            }

            // ListGrid.*_Defaultの値を、色に変更する
            var defcol_bor = RS[Enum_ColorUsage.ElementTable_Ruler, Enum_ColorStatus.Border]?.Brush;
            if (defcol_bor != null)
            {
                // Ruler borders are set on all three ruler views as well.
                MListGridView0Y.BorderBrush_Default = defcol_bor;
                MListGridViewX0.BorderBrush_Default = defcol_bor;
                MListGridView00.BorderBrush_Default = defcol_bor;
            }

            // ListGridView.Background_Defaultの値を、色に変更する
            var nocol_back = RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Background]?.Brush;
            // From here on, the plain ElementTable usage sets the cell view's normal look, and the
            // later usages cover selected and multi-selected cells, both focused and unfocused.
            if (nocol_back != null)
                MListGridView.Background_Default = nocol_back;

            // ListGridView.Foreground_Defaultの値を、色に変更する
            var nocol_for = FS[Enum_FontUsage.ElementTable, Enum_FontStatus.Default]?.Foreground;
            if (nocol_for != null)
                MListGridView.Foreground_Default = nocol_for;

            // ListGridView.BorderBrush_Defaultの値を、色に変更する
            var nocol_bor = RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Border]?.Brush;
            if (nocol_bor != null)
                MListGridView.BorderBrush_Default = nocol_bor;

            // ListGridView.Background_Selectedの値を、色に変更する
            var didcol_back = RS[Enum_ColorUsage.ElementTable_Selected, Enum_ColorStatus.Background]?.Brush;
            if (didcol_back != null)
                MListGridView.Background_Selected = didcol_back;

            // ListGridView.Foreground_Selectedの値を、色に変更する
            var didcol_for = RS[Enum_ColorUsage.ElementTable_Selected, Enum_ColorStatus.Foreground]?.Brush;
            // The selected, multi-selected and unfocused foregrounds are read from RS under
            // Enum_ColorStatus.Foreground, unlike the default foreground above, which comes from
            // FS.
            if (didcol_for != null)
                MListGridView.Foreground_Selected = didcol_for;

            // ListGridView.BorderBrush_Selectedの値を、色に変更する
            var didcol_bor = RS[Enum_ColorUsage.ElementTable_Selected, Enum_ColorStatus.Border]?.Brush;
            if (didcol_bor != null)
                MListGridView.BorderBrush_Selected = didcol_bor;

            // ListGridView.Background_Multiplyの値を、色に変更する
            var mudcol_back = RS[Enum_ColorUsage.ElementTable_MultiSelected, Enum_ColorStatus.Background]?.Brush;
            if (mudcol_back != null)
                MListGridView.Background_Multiply = mudcol_back;

            // ListGridView.Foreground_Multiplyの値を、色に変更する
            var mudcol_for = RS[Enum_ColorUsage.ElementTable_MultiSelected, Enum_ColorStatus.Foreground]?.Brush;
            if (mudcol_for != null)
                MListGridView.Foreground_Multiply = mudcol_for;

            // ListGridView.BorderBrush_Multiplyの値を、色に変更する
            var mudcol_bor = RS[Enum_ColorUsage.ElementTable_MultiSelected, Enum_ColorStatus.Border]?.Brush;
            if (mudcol_bor != null)
                MListGridView.BorderBrush_Multiply = mudcol_bor;

            // ListGridView.Background_Selected_Unfocusedの値を、色に変更する
            var uddcol_back = RS[Enum_ColorUsage.ElementTable_Selected_Unfocused, Enum_ColorStatus.Background]?.Brush;
            if (uddcol_back != null)
                MListGridView.Background_Selected_Unfocused = uddcol_back;

            // ListGridView.Foreground_Selected_Unfocusedの値を、色に変更する
            var uddcol_for = RS[Enum_ColorUsage.ElementTable_Selected_Unfocused, Enum_ColorStatus.Foreground]?.Brush;
            if (uddcol_for != null)
                MListGridView.Foreground_Selected_Unfocused = uddcol_for;

            // ListGridView.BorderBrush_Selected_Unfocusedの値を、色に変更する
            var uddcol_bor = RS[Enum_ColorUsage.ElementTable_Selected_Unfocused, Enum_ColorStatus.Border]?.Brush;
            if (uddcol_bor != null)
                MListGridView.BorderBrush_Selected_Unfocused = uddcol_bor;

            // ListGridView.Background_Multiply_Unfocusedの値を、色に変更する
            var mdcol_back_u = RS[Enum_ColorUsage.ElementTable_MultiSelected_Unfocused, Enum_ColorStatus.Background]?.Brush;
            if (mdcol_back_u != null)
                MListGridView.Background_Multiply_Unfocused = mdcol_back_u;

            // ListGridView.Foreground_Multiply_Unfocusedの値を、色に変更する
            var mdcol_for_u = RS[Enum_ColorUsage.ElementTable_MultiSelected_Unfocused, Enum_ColorStatus.Foreground]?.Brush;
            if (mdcol_for_u != null)
                MListGridView.Foreground_Multiply_Unfocused = mdcol_for_u;

            // ListGridView.BorderBrush_Multiply_Unfocusedの値を、色に変更する
            var md1col_bor_u = RS[Enum_ColorUsage.ElementTable_MultiSelected_Unfocused, Enum_ColorStatus.Border]?.Brush;
            if (md1col_bor_u != null)
                MListGridView.BorderBrush_Multiply_Unfocused = md1col_bor_u;
        }
    }
}
