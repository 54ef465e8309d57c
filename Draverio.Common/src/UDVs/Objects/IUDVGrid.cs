using System;
using System.Windows;
using System.Windows.Media;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV grid panel
    /// 
    /// UDV 网格面板
    /// </summary>
    public interface IUDVGrid : IUDVPanel,
        IQObserveList<IUDVObject>
    {
        /// <summary>
        /// Rows count
        /// 
        /// 行数
        /// </summary>
        int RowCount { get; set; }

        /// <summary>
        /// Columns count
        /// 
        /// 列数
        /// </summary>
        int ColumnCount { get; set; }

        /// <summary>
        /// Get a row's size
        /// 
        /// 获取一行的尺寸
        /// </summary>
        /// <param name="row">Row index, 行序号</param>
        /// <returns>The size, 尺寸</returns>
        GridLength GetRowSize(int row);

        /// <summary>
        /// Get a column's size
        /// 
        /// 获取一列的尺寸
        /// </summary>
        /// <param name="column">Column index, 列序号</param>
        /// <returns>The size, 尺寸</returns>
        GridLength GetColumnSize(int column);

        /// <summary>
        /// Set a row's size
        /// 
        /// 设置一行的尺寸
        /// </summary>
        /// <param name="row">Row index, 行序号</param>
        /// <param name="size">The size, 尺寸</param>
        void SetRowSize(int row, GridLength size);

        /// <summary>
        /// Set a column's size
        /// 
        /// 设置一列的尺寸
        /// </summary>
        /// <param name="column">Column index, 列序号</param>
        /// <param name="size">The size, 尺寸</param>
        void SetColumnSize(int column, GridLength size);

        /// <summary>
        /// Get row and row span of the target object
        /// 
        /// 获取目标对象的行和行跨度
        /// </summary>
        /// <param name="obj">The target object, 目标对象</param>
        /// <returns>The row and row span, 行和行跨度</returns>
        Tuple<int, int> GetRow(IUDVObject obj);

        /// <summary>
        /// Get column and column span of the target object
        /// 
        /// 获取目标对象的列和列跨度
        /// </summary>
        /// <param name="obj">The target object, 目标对象</param>
        /// <returns>The column and column span, 行和行跨度</returns>
        Tuple<int, int> GetColumn(IUDVObject obj);

        /// <summary>
        /// Set row and row span of the target object
        /// 
        /// 设置目标对象的行和行跨度
        /// </summary>
        /// <param name="obj">The target object, 目标对象</param>
        /// <param name="rowandspan">The row and row span, 行和行跨度</param>
        void SetRow(IUDVObject obj, Tuple<int, int> rowandspan);

        /// <summary>
        /// Set column and column span of the target object
        /// 
        /// 设置目标对象的列和列跨度
        /// </summary>
        /// <param name="obj">The target object, 目标对象</param>
        /// <param name="columnandspan">The row and row span, 行和行跨度</param>
        void SetColumn(IUDVObject obj, Tuple<int, int> columnandspan);

        /// <summary>
        /// The event raise when rows' size changed
        /// 
        /// 行尺寸修改时引发的事件
        /// </summary>
        event UDVGridSizeChangedEventHandler RowSizeChanged;

        /// <summary>
        /// The event raise when columns' size changed
        /// 
        /// 列尺寸修改是引发的事件
        /// </summary>
        event UDVGridSizeChangedEventHandler ColumnSizeChanged;

        /// <summary>
        /// Is alternative drawing
        /// 
        /// 是否批量着色
        /// </summary>
        bool IsAlternativeDrawing { get; set; }

        /// <summary>
        /// The brush whitch shows grid's content area
        /// 
        /// 显示网格面板的内容区的画刷
        /// </summary>
        Brush AlternativeBrush { get; set; }

        /// <summary>
        /// Show grid lines
        /// 
        /// 是否显示网格线
        /// </summary>
        bool ShowGridLines { get; set; }

        /// <summary>
        /// The brush whitch shows grid lines
        /// 
        /// 显示网格线的画刷
        /// </summary>
        Brush GridLineBrush { get; set; }

        /// <summary>
        /// Grid line thickness
        /// 
        /// 网格线的厚度
        /// </summary>
        int GridLineThickness { get; set; }

        /// <summary>
        /// Draw grid lines with dash
        /// 
        /// 使用虚线绘制网格线
        /// </summary>
        bool IsGridLineDashed { get; set; }

        /// <summary>
        /// Dash patterns
        /// 
        /// 虚线线型
        /// </summary>
        double[] GridLineDashSpans { get; set; }
    }
}
