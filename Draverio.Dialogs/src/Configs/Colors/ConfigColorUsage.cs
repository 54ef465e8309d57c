/*
 * Wraps a ColorUsage so the color settings can list it and pick a preview for it. The constructor
 * stores the usage, ToString and Usage pass it through unchanged, and Demo switches on its E value
 * to choose the Enum_DemoView that shows that color. Nothing changes the stored usage after
 * construction, so every read of Demo for one instance gives the same view.
 */
namespace Draverio.Dialogs.Configs.Colors
{
    /// <summary>
    /// Wraps a color usage for the settings dialog and decides which preview view shows it.
    /// </summary>
    public class ConfigColorUsage : Draverio.Common.Configs.Colors.IConfigColorUsage
    {
        /// <summary>
        /// The only state of the class, set once by the constructor and possibly null.
        /// </summary>
        private Common.UI.Colors.ColorUsage usage;

        /// <summary>
        /// A null usage is accepted and kept as it is; ToString then returns null and Demo returns
        /// None.
        /// </summary>
        public ConfigColorUsage(Common.UI.Colors.ColorUsage _usage)
        {
            this.usage = _usage;
        }

        public override string ToString()
        {
            // The null-conditional turns a null usage into a null string instead of throwing, so a
            // caller that shows this text must cope with null.
            return this.usage?.ToString();
        }

        public Common.UI.Colors.ColorUsage Usage
        { get { return this.usage; } }

        /// <summary>
        /// Any usage that is null or not listed below maps to None. A new Enum_ColorUsage value
        /// gets no preview until a case is added for it.
        /// </summary>
        public Draverio.Common.Configs.Demos.Enum_DemoView Demo
        {
            get
            {
                if (this.usage == null)
                    return Common.Configs.Demos.Enum_DemoView.None;
                // Each case group sends every usage that affects the same kind of control to one
                // preview view.
                switch (this.usage.E)
                {
                // Usages for the main page, the window buttons, the top line and the menus share
                // the Topline view; for example MenuBar maps here, while MenuBar_Modern maps to
                // Topline_Modern below.
                case Common.UI.Colors.Enum_ColorUsage.MainPage:
                case Common.UI.Colors.Enum_ColorUsage.MainWindowButton:
                case Common.UI.Colors.Enum_ColorUsage.MainWindowCloseButton:
                case Common.UI.Colors.Enum_ColorUsage.Topline:
                case Common.UI.Colors.Enum_ColorUsage.MenuBar:
                case Common.UI.Colors.Enum_ColorUsage.Submenu:
                    return Common.Configs.Demos.Enum_DemoView.Topline;

                // The modern menu bar, its group box and its button border and background colors
                // for mouse-over and mouse-down get their own view, apart from the plain MenuBar
                // above.
                case Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern:
                case Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox:
                case Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseOver:
                case Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseOver:
                case Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_Button_Border_MouseDown:
                case Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_Button_Background_MouseDown:
                    return Common.Configs.Demos.Enum_DemoView.Topline_Modern;

                // ToolBar is the only usage that maps to the ToolBar view.
                case Common.UI.Colors.Enum_ColorUsage.ToolBar:
                    return Common.Configs.Demos.Enum_DemoView.ToolBar;

                // The tree colors for normal, selected and selected-but-unfocused items share one
                // view.
                case Common.UI.Colors.Enum_ColorUsage.ProjTree:
                case Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected:
                case Common.UI.Colors.Enum_ColorUsage.ProjTree_Selected_Unfocused:
                    return Common.Configs.Demos.Enum_DemoView.ProjTree;

                // Ladder view usages, including the Jpn and PLCOpen variants and their selected,
                // changed and unused states, all share the Lad view.
                case Common.UI.Colors.Enum_ColorUsage.LadView:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Title:
                case Common.UI.Colors.Enum_ColorUsage.LadView_MultiSelected:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Changed:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Unused:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Unused_MultiSelected:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Jpn:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Jpn_MultiSelected:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Jpn_Changed:
                case Common.UI.Colors.Enum_ColorUsage.LadView_PLCOpen:
                case Common.UI.Colors.Enum_ColorUsage.LadView_PLCOpen_Block:
                case Common.UI.Colors.Enum_ColorUsage.LadView_PLCOpen_Selected:
                case Common.UI.Colors.Enum_ColorUsage.LadView_PLCOpen_SelectedNetwork:
                    return Common.Configs.Demos.Enum_DemoView.Lad;

                // The ruler, expanded ruler and Excel dash colors preview on LadRuler rather than
                // Lad, even though they also start with LadView.
                case Common.UI.Colors.Enum_ColorUsage.LadView_Ruler:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Ruler_Expand:
                case Common.UI.Colors.Enum_ColorUsage.LadView_Excel_Dash:
                    return Common.Configs.Demos.Enum_DemoView.LadRuler;

                case Common.UI.Colors.Enum_ColorUsage.FuncBlock:
                case Common.UI.Colors.Enum_ColorUsage.FuncBlockCompletation:
                case Common.UI.Colors.Enum_ColorUsage.FuncBlockCaret:
                    return Common.Configs.Demos.Enum_DemoView.FuncBlock;

                // ElementTable_Ruler stays with the table view and does not go to LadRuler.
                case Common.UI.Colors.Enum_ColorUsage.ElementTable:
                case Common.UI.Colors.Enum_ColorUsage.ElementTable_Selected:
                case Common.UI.Colors.Enum_ColorUsage.ElementTable_Selected_Unfocused:
                case Common.UI.Colors.Enum_ColorUsage.ElementTable_MultiSelected:
                case Common.UI.Colors.Enum_ColorUsage.ElementTable_MultiSelected_Unfocused:
                case Common.UI.Colors.Enum_ColorUsage.ElementTable_Ruler:
                    return Common.Configs.Demos.Enum_DemoView.ElementTable;

                case Common.UI.Colors.Enum_ColorUsage.SfcView:
                case Common.UI.Colors.Enum_ColorUsage.SfcView_MultiSelected:
                    return Common.Configs.Demos.Enum_DemoView.Sfc;
                }
                // Reached when E matches no case above, giving the same result as a null usage.
                return Common.Configs.Demos.Enum_DemoView.None;
            }
        }
    }
}
