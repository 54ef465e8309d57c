/*
 * Styles an MTreeView with the tree-view font and a positional brush list of eight slots. The tree
 * reads the list by index, so slot order must not change: null, text foreground, two normal
 * gradients, two selected gradients, mouse-over, then the normal Gradient1 again. The background
 * and the font settings are set separately, and the tree is redrawn at the end.
 */
namespace Draverio.View.CodeSys.Mains
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using Draverio.Common;
    using Draverio.Common.UI;
    using Draverio.Common.UI.Colors;
    using Draverio.Common.UI.Fonts;

    /// <summary>
    /// The font and brushes of the CODESYS tree panels (POU tree, device tree), in the slot order
    /// of the toolbox (CsToolBoxTreeView.ApplyConfig).
    /// </summary>
    internal static class CsTreeViewConfig
    {
        public static void Apply(MTreeView tree)
        {
            var font = App.FS[Enum_FontUsage.TreeView, Enum_FontStatus.Default];
            var brushlist = new List<Brush>();
            // Slot 0 is left null on purpose to keep the later slots at their indices.
            brushlist.Add(null);
            brushlist.Add(font.Foreground);
            // A colour entry that is missing yields a null brush through ?., and the slot is still
            // filled.
            brushlist.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Gradient0]?.Brush);
            brushlist.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Gradient1]?.Brush);
            brushlist.Add(App.RS[Enum_ColorUsage.ProjTree_Selected, Enum_ColorStatus.Gradient0]?.Brush);
            brushlist.Add(App.RS[Enum_ColorUsage.ProjTree_Selected, Enum_ColorStatus.Gradient1]?.Brush);
            brushlist.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.MouseOver]?.Brush);
            // The last slot repeats the normal Gradient1.
            brushlist.Add(App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Gradient1]?.Brush);
            tree.Background = App.RS[Enum_ColorUsage.ProjTree, Enum_ColorStatus.Background]?.Brush;
            tree.FontSize = font.FontSize;
            tree.FontFamily = font.Family;
            tree.FontStyle = font.Style;
            tree.FontStretch = font.Stretch;
            tree.FontWeight = font.Weight;
            tree.BrushList = brushlist;
            // Comes after every property is set, so one redraw picks up the full set.
            tree.InvalidateVisual();
        }
    }
}
