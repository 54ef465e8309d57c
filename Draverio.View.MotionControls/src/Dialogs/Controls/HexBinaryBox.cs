/*
 * Text box showing a byte array as space-separated hex, synchronized with the Data property. A
 * change of Data rewrites the text at once, but typed text is turned back into Data only when the
 * box loses keyboard focus. The same converter settings are used in both directions so that text
 * written from Data can be read back, and two flags keep each conversion from triggering the
 * other.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Draverio.Common.UI;
using Draverio.Common.Converters.Objects;

namespace Draverio.View.MotionControls.Dialogs.Controls
{
    /// <summary>
    /// 空格分割的16进制调试框
    /// </summary>
    public class HexBinaryBox : MTextBox
    {
        /// <summary>
        /// Defaults to null, and that default does not raise the change callback, so the text stays
        /// as it is until Data is first set.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data",
                typeof(byte[]),
                typeof(HexBinaryBox),
                new PropertyMetadata(null, OnPropertyChanged_Data));

        /// <summary>
        /// 获取或设置二进制数据的内容
        /// </summary>
        public byte[] Data
        {
            get
            {
                return (byte[])this.GetValue(DataProperty);
            }
            set
            {
                this.SetValue(DataProperty, value);
            }
        }

        private static void OnPropertyChanged_Data(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as HexBinaryBox)?.OnDataChanged(e);
        }

        /// <summary>
        /// Skipped when the change comes from parsing the text, so the user's spacing and casing
        /// are not replaced by the formatted form.
        /// </summary>
        protected virtual void OnDataChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this._t2d_doing)
                return;
            this._d2t_doing = true;
            this.Text = new QConverter_ByteArray()
            {
                IsHex = true,
                IsWith0x = false,
                IsSplit = true,
                SplitSymbol = ' ',
            }.ToSource(this.Data);
            this._d2t_doing = false;
        }
        
        /// <summary>
        /// Set while Data is being written into Text.
        /// </summary>
        private bool _d2t_doing = false;

        /// <summary>
        /// Set while Text is being parsed into Data; unlike Hex4Box there is no try/finally, so an
        /// exception from the converter would escape the focus handler.
        /// </summary>
        private bool _t2d_doing = false;

        /// <summary>
        /// Conversion waits until focus leaves the box rather than running on each keystroke, so
        /// partly typed input is not converted.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (this._d2t_doing)
                return;
            this._t2d_doing = true;
            this.Data = new QConverter_ByteArray()
            {
                IsHex = true,
                IsWith0x = false,
                IsSplit = true,
                SplitSymbol = ' ',
            }.ToTarget(this.Text);
            this._t2d_doing = false;
        }
    }
}
