/*
 * Wraps IO mode and IO action type enum values in small structs whose ToString returns a localized
 * display string, and converts between the mode enum and its wrapper for WPF binding. Convert
 * wraps an Enum_CADIOMode value in a CADIOModeItem, and ConvertBack unwraps it again. Input of any
 * other type, null included, yields the default value of the target type instead of an exception.
 */
using System;

using System.Windows.Data;
using Draverio.Common;
using Draverio.Common.CAD.Routes;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    ///     IO动作的Mode的Model
    /// </summary>
    public struct CADIOModeItem
    {
        #region 字段
        /// <summary>
        ///     类型
        /// </summary>
        private Enum_CADIOMode e;
        #endregion

        #region 构造函数
        /// <summary>
        ///     构造函数
        /// </summary>
        public CADIOModeItem(Enum_CADIOMode _e)
        {
            // The struct only carries the enum value; its display text is looked up on every
            // ToString call, never stored.
            this.e = _e;
        }
        /// <summary>
        ///     调用输出内容重写
        /// </summary>
        public override string ToString()
        {
            // The lookup key is the prefix plus the enum member name, so a member named X reads
            // "CAD.ManuAction.IO.Mode.X"; if the lookup returns null, the result is null rather
            // than an exception.
            return App.LS["CAD.ManuAction.IO.Mode." + this.e.ToString()]?.ToString();
        }
        #endregion

        #region 属性
        /// <summary>
        ///     类型
        /// </summary>
        public Enum_CADIOMode E { get { return this.e; } }
        #endregion
    }

    /// <summary>
    ///     IO动作的Type的Model
    /// </summary>
    public struct CADIOTypeItem
    {
        #region 字段
        /// <summary>
        ///     类型
        /// </summary>
        private Enum_CADIOActionType e;
        #endregion

        #region 构造函数
        /// <summary>
        ///     构造函数
        /// </summary>
        public CADIOTypeItem(Enum_CADIOActionType _e)
        {
            this.e = _e;
        }
        /// <summary>
        ///     调用输出内容重写
        /// </summary>
        public override string ToString()
        {
            // Same scheme as the mode item but with the ".Type." prefix, so each action type needs
            // its own localized entry.
            return App.LS["CAD.ManuAction.IO.Type." + this.e.ToString()]?.ToString();
        }
        #endregion

        #region 属性
        /// <summary>
        ///     类型
        /// </summary>
        public Enum_CADIOActionType E { get { return this.e; } }
        #endregion
    }

    /// <summary>
    ///     IO动作的类型E-O值转换
    /// </summary>
    [ValueConversion(typeof(Enum_CADIOMode), typeof(CADIOModeItem))]
    public class CADIOModeE2O : IValueConverter
    {
        /// <summary>
        ///     值转换
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any non-mode input, null included, becomes default(CADIOModeItem), whose E holds the
            // enum's zero value.
            if (!(value is Enum_CADIOMode))
                return default(CADIOModeItem);
            return new CADIOModeItem((Enum_CADIOMode)value);
        }
        /// <summary>
        ///     值转换
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Mirrors Convert: anything that is not a CADIOModeItem maps back to the enum's zero
            // value.
            if (!(value is CADIOModeItem))
                return default(Enum_CADIOMode);
            return ((CADIOModeItem)value).E;
        }
    }
}
