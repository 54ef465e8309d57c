/*
 * Describes one table column with three read-write settings. A new column is left-aligned, has no
 * header caption and has a width weight of 2. The setters store values as given, with no range
 * check.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 表格列
    /// </summary>
    public class MMDTableColumn
    {
        /// <summary>
        /// 内容，一般为空
        /// </summary>
        private MMDTextLine caption;
        /// <summary>
        /// 对齐方式
        /// </summary>
        private Enum_Alignment alignment;
        /// <summary>
        /// 宽度设置
        /// </summary>
        private int width;

        public MMDTableColumn()
        {
            alignment = Enum_Alignment.Left;
            // With a null caption there is no header content for the column, so readers of Caption
            // must allow for null.
            caption = null;
            // The default weight is 2. A zero or negative value passed to the setter is kept as it
            // is.
            width = 2;
        }

        /// <summary>
        /// 获取或设置内容对齐方式
        /// </summary>
        public Enum_Alignment Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
            }
        }

        /// <summary>
        /// 获取或设置当前用于表头显示的内容
        /// </summary>
        public MMDTextLine Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }

		/// <summary>
		/// 获取或设置当前的列宽权值
		/// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }
    }
}
