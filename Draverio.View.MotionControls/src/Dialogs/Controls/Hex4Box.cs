/*
 * Text box for a uint value written in hexadecimal, keeping ValueI and Text in step in both
 * directions. Setting ValueI writes it as at least four hex digits, and each text edit is parsed
 * back into ValueI. Two flags stop each direction from echoing back through the other, and text
 * that fails to parse is marked with a red wave line and the error as tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.UI;

namespace Draverio.View.MotionControls.Dialogs.Controls
{
    /// <summary>
    /// Uint32格式的Hex输入框
    /// </summary>
    public class Hex4Box : MTextBox
    {
        /// <summary>
        /// The default 0 does not raise the change callback, so Text starts empty until a value is
        /// set or typed.
        /// </summary>
        public static readonly DependencyProperty ValueIProperty =
            DependencyProperty.Register("ValueI",
                typeof(uint),
                typeof(Hex4Box),
                new PropertyMetadata(0u, OnPropertyChanged_ValueI));

        /// <summary>
        /// 获取或设置Hex4的内容
        /// </summary>
        public uint ValueI
        {
            get
            {
                return (uint)this.GetValue(ValueIProperty);
            }
            set
            {
                this.SetValue(ValueIProperty, value);
            }
        }

        private static void OnPropertyChanged_ValueI(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as Hex4Box)?.OnValueIChanged(e);
        }

        /// <summary>
        /// Example: ValueI = 255 gives "00FF"; values above 0xFFFF print with more digits, since X4
        /// sets only the minimum width.
        /// </summary>
        protected virtual void OnValueIChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this._t2v_doing) // Hex到值的修改中，不处理这个事件 避免死循环
                return;
            this._v2t_doing = true;
            this.Text = string.Format("{0:X4}", this.ValueI);
            this._v2t_doing = false;
        }

        /// <summary>
        /// True while the value is being written into Text, so OnTextChanged ignores the
        /// TextChanged event this raises.
        /// </summary>
        private bool _v2t_doing = false;

        /// <summary>
        /// True while typed text is being parsed into ValueI, so OnValueIChanged does not rewrite
        /// the text the user is still editing.
        /// </summary>
        private bool _t2v_doing = false;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (this._v2t_doing) // 值到Hex的修改中，不处理这个事件 避免死循环
                return;
            this._t2v_doing = true;
            try
            {
                // Empty text, non-hex characters or a value too big for uint throw here; ValueI
                // then keeps its previous value, and only the decoration shows the error.
                this.ValueI = uint.Parse(this.Text, System.Globalization.NumberStyles.HexNumber);
                this.Decoration = Enum_MTextDecoration.None;
                this.ToolTip = string.Empty;
            }
            catch (Exception exp)
            {
                this.Decoration = Enum_MTextDecoration.ErrorRedWaveLine;
                this.ToolTip = exp.Message;
            }
            finally
            {
                // Cleared in finally so that one failed parse cannot leave later value changes
                // ignored.
                this._t2v_doing = false;
            }
        }

    }
}
