/*
 * Identifies the editor tools. Enum_UDVToolCategory holds three categories, and Enum_UDVToolItem
 * lists the tools, grouped by comments into operation, alert, clock, table, animation, motion,
 * layout, base and other controls. IUDVToolItem exposes one value of each enum.
 */
namespace Draverio.Common.UDVs.Editors
{
    /// <summary>
    /// UDV tools category enum
    /// 
    /// UDV 工具分类枚举
    /// </summary>
    public enum Enum_UDVToolCategory
    {
        /// <summary>
        /// No member sets an explicit value, so each takes its declaration position:
        /// OperationControl is 0, LayoutCollection 1 and BaseControl 2.
        /// </summary>
        OperationControl,
        LayoutCollection,
        BaseControl
    }
    
    /// <summary>
    /// UDV tools item enum
    /// 
    /// UDV 工具枚举
    /// </summary>
    public enum Enum_UDVToolItem
    {
        // UDV.OperationControl
        BitTrigger,
        WordTrigger,
        ScreenButton,
        OperationButton,
        BitLight,
        MultiStatusLight,
        MultiStatusButton,
        MultiStatusText,
        ValueShow,
        ValueInput,
        AsciiShow,
        AsciiInput,
        ComboBox,
        RadioBox,
        CheckBox,
        Histogram,
        ClockShow,
        DateShow,
        WeekShow,
        Image,
        ImageShower,
        GifShower,
        MediaPlayer,
        Oscilloscope,
        Pie,
        // UDV.AlertControl
        AlertShower,
        AlertDynamicScroller,
        AlertHistoryShower,
        // UDV.InstrumentClock
        InstrumentalClock,
        // UDV.TableControl
        HistoryDataShower,
        // UDV.Operator
        MultiOperationKey,
        // UDV.Animation
        Timer,
        // UDV.MotionControl
        RouteSimulator,
        RobotSimulator,

        // UDV.LayoutCollection
        Canvas,
        StackPanel,
        DockPanel,
        Grid,
        PagesPanel,

        // UDV.BaseControl
        Border,
        ScrollViewer,

        // UDV.Others
        Line,
        Polyline,
        Curve,
        Arc,
        Fan,
        Rectangle,
        Ellipse,
        Polygon,
        FreePolygon,
        Text,

        /// <summary>
        /// Table and Ruler follow Text without a group comment. Every member's value is its
        /// position in the list, so inserting a member shifts the value of every member after it.
        /// </summary>
        Table,
        Ruler,
    }
}
