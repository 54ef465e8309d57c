/*
 * A text box overlay that is placed on a Canvas and used to edit the name, condition or flag of an
 * SFC object. UpdateTick fades the control in step with Tick/TickMax, sizes it from RectOut,
 * clamps it inside the parent and docks the popup on the side with more room. When the control
 * becomes visible it takes keyboard focus and applies any text buffered through
 * AppendPreviewInput. Return raises Yes, Escape raises No, and TB_Text edits are mirrored into
 * Text.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common.Programs.CodeSys.SFCs;

namespace Draverio.View.CodeSys.SFCs.Texts
{
    /// <summary>
    /// テキストボックス
    /// </summary>
    public partial class PouSfcTextBox : UserControl
    {
        /// <summary>プレビュー入力</summary>
        private StringBuilder previewinput;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PouSfcTextBox()
        {
            // The buffer collects text passed to AppendPreviewInput until the control next becomes
            // visible.
            this.previewinput = new StringBuilder();
            InitializeComponent();
        }
        
        /// <summary>
        /// ティック更新
        /// </summary>
        public void UpdateTick()
        {
            // A frozen control keeps its last opacity, visibility and position.
            if (IsFreezed)
                return;

            //非表示 & 透過更新
            this.Opacity = (double)Tick / TickMax;
            // Tick 3 with TickMax 10 gives opacity 0.3. Hidden rather than Collapsed keeps the
            // control in layout, so its ActualWidth stays measured.
            this.Visibility = (Tick != 0 ? Visibility.Visible : Visibility.Hidden);

            //配置更新
            double ix = RectOut.X;
            double iy = RectOut.Y;
            this.GD_Main.Width = RectOut.Width;
            this.GD_Main.Height = RectOut.Height;

            //描画枠がUI親要素外にはみ出ないように調整
            if (this.Parent is FrameworkElement)
            {
                // Clamping and popup placement happen only under a FrameworkElement parent.
                // Otherwise RectOut.X and RectOut.Y are used as they are.
                var parent = (FrameworkElement)this.Parent;

                //範囲内に収める
                ix = Math.Max(ix, 0.0);
                // Example: parent width 500, X 450, frame width 100 gives min(450, 400) = 400. Max
                // runs before Min, so a parent narrower than the frame yields a negative position.
                ix = Math.Min(ix, parent.ActualWidth - this.RectOut.Width);
                iy = Math.Max(iy, 0.0);
                iy = Math.Min(iy, parent.ActualHeight - this.RectOut.Height);

                //ポップアップ位置
                DockPanel.SetDock(this.UI_Popup, iy < parent.ActualHeight - iy - RectOut.Height ? System.Windows.Controls.Dock.Bottom : System.Windows.Controls.Dock.Top);
                // The popup docks below when the frame has more room beneath it than above. For
                // example, parent height 400, iy 50, height 100: 50 < 250, so it docks Bottom.
                // GD_Main aligns left when more room lies to the right. A Top dock then shifts iy
                // up by the popup height.
                this.GD_Main.HorizontalAlignment = ix < parent.ActualWidth - ix - RectOut.Width ? HorizontalAlignment.Left : HorizontalAlignment.Right;

                //ポップアップ配置であれば位置をずらす
                if (DockPanel.GetDock(this.UI_Popup) == System.Windows.Controls.Dock.Top)
                    iy -= this.UI_Popup.ActualHeight;

                //幅が改行されているときはオフセットを追加
                if (this.GD_Main.HorizontalAlignment == System.Windows.HorizontalAlignment.Right)
                {
                    // When the right-aligned control is wider than the frame, ix moves left by the
                    // excess. For example, ActualWidth 180 with frame width 100 gives ix -= 80, so
                    // the frame stays in place.
                    if (this.ActualWidth > RectOut.Width)
                        ix -= this.ActualWidth - RectOut.Width;
                }
            }

            //入力フィールド位置
            this.TB_Text.Margin = new Thickness(RectIn.X, RectIn.Y, RectOut.Width - RectIn.Right, RectOut.Height - RectIn.Bottom);
            // The TB_Text margins inset the field by RectIn. For example, RectIn (10, 5, 80, 20)
            // in a 100 by 30 frame gives margins 10, 5, 10, 5.
            Canvas.SetLeft(this, ix);
            Canvas.SetTop(this, iy);
        }

        /// <summary>
        /// テキスト読み込み
        /// </summary>
        public void LoadText()
        {
            // The interface checks are independent. If Core matches several, the last match wins,
            // so a transition's Condition overrides a Name.
            switch (Mode)
            {
                case Enum_PouSfcTextBox.EditText:
                    if (this.Core is IPouSfcUnit)
                        this.Text = ((IPouSfcUnit)Core).Name;
                    if (this.Core is IPouSfcAction)
                        this.Text = ((IPouSfcAction)Core).Name;
                    if (this.Core is IPouSfcTran)
                        this.Text = ((IPouSfcTran)Core).Condition;
                    break;
                case Enum_PouSfcTextBox.EditFlag:
                    if (this.Core is IPouSfcAction)
                        this.Text = ((IPouSfcAction)Core).Flag;
                    break;
            }
        }

        /// <summary>
        /// 入力位置が左端か
        /// </summary>
        public bool IsTextSelectionNearLeft()
        {
            return this.TB_Text.SelectionStart == 0;
        }

        /// <summary>
        /// 入力位置が右端か
        /// </summary>
        public bool IsTextSelectionNearRight()
        {
            // With empty text and the caret at 0, both edge checks return true.
            return this.TB_Text.SelectionStart + this.TB_Text.SelectionLength == this.TB_Text.Text.Length;
        }

        /// <summary>
        /// プレビュー入力
        /// </summary>
        /// <param name="text"></param>
        public void AppendPreviewInput(string text)
        {
            // Calls accumulate. The text is consumed, then cleared, on the next hidden-to-visible
            // change.
            this.previewinput.Append(text);
        }

        /// <summary>
        /// Yes
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// No
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            //表示状態更新
            if (e.Property == UIElement.IsVisibleProperty)
            {
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    this.TB_Text.Focus();
                    Keyboard.Focus(this.TB_Text);
                    if (this.previewinput.Length > 0)
                    {
                        // Buffered text replaces Text once, with the caret at its end. Without a
                        // buffer, everything is selected, so typing overwrites the loaded text.
                        this.Text = this.previewinput.ToString();
                        this.previewinput.Clear();
                        this.TB_Text.CaretIndex = this.Text.Length;
                    }
                    else
                        this.TB_Text.SelectAll();
                }
                // Hiding the control empties Text.
                if ((bool)e.OldValue && !(bool)e.NewValue)
                    this.Text = string.Empty;
            }
        }

        /// <summary>
        /// キー入力通知
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            //OK
            if (e.Key == Key.Return)
            {
                // Marking the preview event handled stops TB_Text from receiving the key. The
                // handler gets this control as sender.
                e.Handled = true;
                if (Yes != null)
                    Yes(this, e);
            }

            //キャンセル
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                if (No != null)
                    No(this, e);
            }
        }

        /// <summary>
        /// サイズ変更通知
        /// </summary>
        /// <param name="sz"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            base.OnRenderSizeChanged(sz);
            // Alignment offsets read ActualWidth and the popup's ActualHeight, so a size change
            // needs a new layout pass.
            UpdateTick();
        }

        /// <summary>
        /// イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TB_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.Text = this.TB_Text.Text;
        }
    }
}
