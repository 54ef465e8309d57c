/*
 * Names each place in the UI that gets its own font, grouped by area: top line, menus, toolbar,
 * tree view, the editors, the element table, function blocks, printing, docking, data views and
 * the chats pane.
 */
namespace Draverio.Common.UI.Fonts
{
    public enum Enum_FontUsage
    {
        /// <summary>
        /// Topline stands alone as the first value, ahead of the menu group.
        /// </summary>
        Topline,

        /// <summary>
        /// Menu bar fonts, including the modern variant and its group box, plus submenus.
        /// </summary>
        MenuBar,
        MenuBar_Modern,
        MenuBar_Modern_GroupBox,
        Submenu,

        ToolBar,

        TreeView,

        /// <summary>
        /// The editor groups each pair a unit font with a comment font; LadTitle and LadRuler add
        /// two more for that editor.
        /// </summary>
        LadTitle,
        LadUnit,
        LadComment,
        LadRuler,

        ElementTable,
        ElementTable_Ruler,

        StlUnit,
        StlComment,

        FbdUnit,
        FbdComment,

        SfcUnit,
        SfcComment,

        FuncBlock,
        FuncBlockCompletation,

        /// <summary>
        /// The G-code editor's text.
        /// </summary>
        GCode,

        /// <summary>
        /// Print fonts: three title levels, body text, header and tailer, and the image name.
        /// </summary>
        PrintTitle0,
        PrintTitle1,
        PrintTitle2,
        PrintText,
        PrintHeaderAndTailer,
        PrintImageName,

        DockAdornatorTitle,

        /// <summary>
        /// DataView and DataHeader give data views separate fonts for content and for headers.
        /// </summary>
        DataView,
        DataHeader,

        /// <summary>
        /// A question in the AI chats pane (034 LLM_ChatsAsk).
        /// </summary>
        LLM_ChatsAsk,
    }
}
