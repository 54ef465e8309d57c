/*
 * Wraps a FontUsage for the config dialog and maps its usage kind to the demo view that previews
 * that font. A null usage gives the None view and, in ToString, the base type name.
 */
using Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.Fonts
{
    public class ConfigFontUsage : Common.Configs.Fonts.IConfigFontUsage
    {
        private FontUsage usage;

        public ConfigFontUsage(FontUsage _usage) { usage = _usage; }

        /// <summary>
        /// Falls back to the base ToString when there is no usage.
        /// </summary>
        public override string ToString() { return usage?.ToString() ?? base.ToString(); }
        public FontUsage Usage { get { return this.usage; } }
        /// <summary>
        /// Groups related usages onto one preview: menus and top line share Topline, the two modern
        /// menu bar usages share Topline_Modern, each editor's unit and comment fonts share that
        /// editor's view, and all six print usages map to Printer. Example: StlComment returns Stl.
        /// Any usage not listed returns None.
        /// </summary>
        public Common.Configs.Demos.Enum_DemoView Demo
        {
            get
            {
                if (this.usage == null) return Common.Configs.Demos.Enum_DemoView.None;
                switch (this.usage.E)
                {
                    case Enum_FontUsage.Topline:
                    case Enum_FontUsage.MenuBar:
                    case Enum_FontUsage.Submenu:
                        return Common.Configs.Demos.Enum_DemoView.Topline;
                    case Enum_FontUsage.MenuBar_Modern:
                    case Enum_FontUsage.MenuBar_Modern_GroupBox:
                        return Common.Configs.Demos.Enum_DemoView.Topline_Modern;
                    case Enum_FontUsage.ToolBar:
                        return Common.Configs.Demos.Enum_DemoView.ToolBar;
                    case Enum_FontUsage.TreeView:
                        return Common.Configs.Demos.Enum_DemoView.ProjTree;
                    case Enum_FontUsage.LadTitle:
                    case Enum_FontUsage.LadUnit:
                    case Enum_FontUsage.LadComment:
                        return Common.Configs.Demos.Enum_DemoView.Lad;
                    // The ladder ruler has its own preview, apart from the other ladder fonts.
                    case Enum_FontUsage.LadRuler:
                        return Common.Configs.Demos.Enum_DemoView.LadRuler;
                    // Both the table body and its ruler font use the element table preview,
                    // matching the fonts read by DemoElementTableView.Update(cfg).
                    case Enum_FontUsage.ElementTable:
                    case Enum_FontUsage.ElementTable_Ruler:
                        return Common.Configs.Demos.Enum_DemoView.ElementTable;
                    case Enum_FontUsage.StlUnit:
                    case Enum_FontUsage.StlComment:
                        return Common.Configs.Demos.Enum_DemoView.Stl;
                    case Enum_FontUsage.FbdUnit:
                    case Enum_FontUsage.FbdComment:
                        return Common.Configs.Demos.Enum_DemoView.Fbd;
                    case Enum_FontUsage.SfcUnit:
                    case Enum_FontUsage.SfcComment:
                        return Common.Configs.Demos.Enum_DemoView.Sfc;
                    // Both function-block fonts preview in the FuncBlock view.
                    case Enum_FontUsage.FuncBlock:
                    case Enum_FontUsage.FuncBlockCompletation:
                        return Common.Configs.Demos.Enum_DemoView.FuncBlock;
                    case Enum_FontUsage.PrintTitle0:
                    case Enum_FontUsage.PrintTitle1:
                    case Enum_FontUsage.PrintTitle2:
                    case Enum_FontUsage.PrintText:
                    case Enum_FontUsage.PrintHeaderAndTailer:
                    case Enum_FontUsage.PrintImageName:
                        return Common.Configs.Demos.Enum_DemoView.Printer;
                    default:
                        return Common.Configs.Demos.Enum_DemoView.None;
                }
            }
        }
    }
}
