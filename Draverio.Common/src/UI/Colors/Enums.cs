namespace Draverio.Common.UI.Colors
{
    /// <summary>
    /// there are 2^8 effect points, can use first 254 values.
    /// 254 is system usage, 255 is empty.
    /// </summary>
    public enum Enum_ColorStatus
    {
        /// <summary>
        /// The doc comment gives a byte range: values up to 253 are free for use, 254 is reserved
        /// for the system, and 255 means empty. Keep new members below 254.
        /// </summary>
        Default = 0,
        Disable,
        Active,
        Background,
        Foreground,
        MouseOver,
        MouseDown,
        Selected,

        Error,
        Warning,

        Drag,
        Drop,

        Border,
        Used,
        BoolOn,

        /// <summary>
        /// Gradient0 to Gradient7 are eight consecutive values, so stepping with Gradient0 + i for
        /// i from 0 to 7 stays in range.
        /// </summary>
        Gradient0,
        Gradient1,
        Gradient2,
        Gradient3,
        Gradient4,
        Gradient5,
        Gradient6,
        Gradient7,

        Normal,
        Shine,
        Lock,
        Window,
        Grid,
    }

    /// <summary>
    /// Colour slot for each UI area; the values follow member order starting at MainPage = 0, so
    /// adding a member in the middle renumbers everything after it.
    /// </summary>
    public enum Enum_ColorUsage
    {
        /// <summary>
        /// 白银，窗体背景色
        /// </summary>
        MainPage = 0,
        /// <summary>
        /// 90%黑色
        /// </summary>
        MainWindowButton,
        /// <summary>
        /// 90%灰色
        /// </summary>
        MainWindowCloseButton,

        /// <summary>
        /// 75%黑色
        /// </summary>
        Topline,

        /// <summary>
        /// 75%灰色
        /// </summary>
        MenuBar,
        /// <summary>
        /// 中国色，纤维绿
        /// </summary>
        MenuBar_Modern,
        /// <summary>
        /// Variants of the modern menu bar, split into border and background for each mouse state.
        /// </summary>
        MenuBar_Modern_GroupBox,
        MenuBar_Modern_Button_Border_MouseOver,
        MenuBar_Modern_Button_Background_MouseOver,
        MenuBar_Modern_Button_Border_MouseDown,
        MenuBar_Modern_Button_Background_MouseDown,

        /// <summary>
        /// 白烟
        /// </summary>
        Submenu,
        /// <summary>
        /// 天河蓝
        /// </summary>
        ToolBar,
        /// <summary>
        /// 嫩绿
        /// </summary>
        TabBar,

        /// <summary>
        /// 电光蓝
        /// </summary>
        ProjTree,
        /// <summary>
        /// 矿石绿 
        /// </summary>
        ProjTree_Selected,
        /// <summary>
        /// 青瓷白
        /// </summary>
        ProjTree_Selected_Unfocused,

        /// <summary>
        /// 空谷白
        /// </summary>
        LadView,
        LadView_Title,
        /// <summary>
        /// 秋水绿
        /// </summary>
        LadView_MultiSelected,
        /// <summary>
        /// 桃李白
        /// </summary>
        LadView_Changed,
        /// <summary>
        /// 90%灰
        /// </summary>
        LadView_Unused,
        /// <summary>
        /// 90%灰
        /// </summary>
        LadView_Unused_MultiSelected,
        /// <summary>
        /// 变光灰
        /// </summary>
        LadView_Ruler,
        LadView_Ruler_Expand,
        LadView_Excel_Dash,
        // 未知的美
        LadView_Jpn,
        LadView_Jpn_MultiSelected,
        LadView_Jpn_Changed,
        // 未知的美
        LadView_PLCOpen,
        LadView_PLCOpen_Block,
        LadView_PLCOpen_Selected,
        LadView_PLCOpen_SelectedNetwork,

        /// <summary>
        /// 冰川白
        /// </summary>
        FuncBlock,
        /// <summary>
        /// 烟雨白
        /// </summary>
        FuncBlockCompletation,
        /// <summary>
        /// 玫瑰红
        /// </summary>
        FuncBlockCaret,

        /// <summary>
        /// 冰川白
        /// </summary>
        ElementTable,
        /// <summary>
        /// 矿石绿 
        /// </summary>
        ElementTable_Selected,
        /// <summary>
        /// 青瓷白
        /// </summary>
        ElementTable_Selected_Unfocused,
        /// <summary>
        /// 白银
        /// </summary>
        ElementTable_MultiSelected,
        /// <summary>
        /// 白银绿
        /// </summary>
        ElementTable_MultiSelected_Unfocused,
        /// <summary>
        /// 白银灰
        /// </summary>
        ElementTable_Ruler,
        ScrollBar,// 冰川白

        // dock adornator
        DockAdornatorTitle,
        DockAdornatorTitle_Active,

        SfcView, // 矿石绿
        SfcView_MultiSelected, // 矿石绿

        Grid_SelectNormalFrameLine,
        Grid_SelectNormalDrawing,
        Grid_SelectCurrentFrameLine,
        Grid_SelectCurrentDrawing,
        Grid_MultiSelectDrawing,
        Grid_Background,

        /// <summary>
        /// The content of a list or text view: its background and its selection.
        /// </summary>
        ListViewContent,
        /// <summary>
        /// A text editor's caret.
        /// </summary>
        Caret,
    }

    /// <summary>
    /// Control points a brush editor can move; which ones apply depends on Enum_MBrushType.
    /// </summary>
    public enum Enum_MBrushPlot
    {
        StartPoint, EndPoint,
        Center, GradientStart, RadiusX, RadiusY
    }

    public enum Enum_MBrushType
    {
        /// <summary>
        /// Brush kinds supported: solid colour, linear gradient and radial gradient.
        /// </summary>
        SolidColor, LinearGradient, RadialGradient
    }
}
