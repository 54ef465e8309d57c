/*
 * Draws the text layer of the net held in Core. For each top-level element with a view, it renders
 * the text of every judge zone, then recurses into sequence children, unit children and an
 * argument's Ex element, offsetting each child by its view rect. Input zones that belong to an
 * argument are drawn as monitor boxes instead, which show the argument's value and the variable's
 * PrepareValue, with a green or black background for boolean outputs. The brushes and the pen are
 * public static fields shared by every instance. Changing Core or IsMonitor triggers a repaint.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.UI.Fonts;

namespace Draverio.View.CodeSys
{
    /// <summary>
    /// 文字欄表示コントロールを提供します。
    /// </summary>
    public class PouNetTextView : Control
    {
        /// <summary>
        /// 監視値の淡い背景。
        /// </summary>
        public static Brush Background_MonitorValue =
                new SolidColorBrush(Color.FromArgb(255, 255, 255, 240));

        /// <summary>
        /// 監視値の背景。
        /// </summary>
        public static Brush Background_Boolean_False =
                Brushes.Black;

        /// <summary>
        /// 監視値の背景。
        /// </summary>
        public static Brush Background_Boolean_True =
                Brushes.DarkGreen;

        /// <summary>
        /// 監視値の前景。
        /// </summary>
        public static Brush Foreground_MonitorValue =
                new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));

        /// <summary>
        /// 監視値の前景。
        /// </summary>
        public static Brush Foreground_Boolean_False =
                Brushes.White;

        /// <summary>
        /// 監視値の前景。
        /// </summary>
        public static Brush Foreground_Boolean_True =
                Brushes.White;

        /// <summary>
        /// 監視値の色鉛筆。
        /// </summary>
        public static Pen Pen_MonitorValue = new Pen(Foreground_MonitorValue, 1);

        /// <summary>
        /// 中核を取得設定します。
        /// </summary>
        public IPouNet Core
        {
            get { return (IPouNet)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// 依存関係プロパティを取得します。
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
                DependencyProperty.Register("Core", typeof(IPouNet), typeof(PouNetTextView),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// This is the change callback of CoreProperty; the type test guards the cast before the
        /// instance handler runs.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouNetTextView) ((PouNetTextView)d).OnCoreChanged(e);
        }

        /// <summary>
        /// Coreプロパティが変更された時に呼び出されます。
        /// </summary>
        /// <param name="e">引数</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// モニターか取得設定します。
        /// </summary>
        public bool IsMonitor
        {
            get { return (bool)GetValue(IsMonitorProperty); }
            set { SetValue(IsMonitorProperty, value); }
        }

        /// <summary>
        /// 依存関係プロパティを取得します。
        /// </summary>
        public static readonly DependencyProperty IsMonitorProperty =
                DependencyProperty.Register("IsMonitor", typeof(bool), typeof(PouNetTextView),
                new PropertyMetadata(false, OnPropertyChanged_IsMonitor));

        private static void OnPropertyChanged_IsMonitor(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouNetTextView) ((PouNetTextView)d).OnIsMonitorChanged(e);
        }

        /// <summary>
        /// IsMonitorプロパティが変更された時に呼び出されます。
        /// </summary>
        /// <param name="e">引数</param>
        protected virtual void OnIsMonitorChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Builds a FormattedText from a Typeface copied from the font's family, style, weight and
        /// stretch, using the resource culture and left-to-right flow. A null text returns null.
        /// </summary>
        private FormattedText GetFormattedText(string text, FontUnit font)
        {
            if (text == null) return null;
            Typeface typeface = new Typeface(
                    font.Typeface.FontFamily, font.Typeface.Style, font.Typeface.Weight, font.Typeface.Stretch);
            return new FormattedText(
                    text, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight,
                    typeface, font.FontSize, font.Foreground);
        }

        /// <summary>
        /// Draws one element at the absolute point p, which is the sum of the view rect offsets of
        /// all its ancestors. Children are drawn after the element's own zones, so they appear on
        /// top.
        /// </summary>
        private void Render(DrawingContext ctx, Point p, IPouObj obj)
        {
            // Only a PouViewObject exposes judge zones. Other views draw no text here, but their
            // children are still visited below.
            if (obj.View is PouViewObject)
            {
                foreach (PouJudgeZone zone in ((PouViewObject)obj.View).JudgeZones)
                {
                    if (zone.Text != null)
                    {
                        Point point = p;
                        point.X += zone.Rect.X;
                        point.Y += zone.Rect.Y;
                        FormattedText text = zone.Text;
                        // An input zone bound to an argument replaces the zone's own text with a
                        // framed monitor box the size of the zone.
                        if (zone.E == Enum_PouJudgeZone.Input && zone.Obj is IPouArg)
                        {
                            FontUnit fu = App.FS[Enum_FontUsage.DataText, Enum_FontStatus.Normal];
                            IPouArg arg = (IPouArg)zone.Obj;
                            // The pale background and grey frame are the defaults.
                            // Pen_MonitorValue was built from Foreground_MonitorValue when the
                            // type initialised, so reassigning that brush later does not recolour
                            // the frame.
                            Brush bgBrush = Background_MonitorValue;
                            Pen outPen = Pen_MonitorValue;
                            if (zone.Obj.OutputType?.IsBoolean() == true)
                            {
                                // Under a unit whose logic is not R, the variable's PrepareValue
                                // decides: TRUE in any letter case gives the green background, and
                                // a missing value counts as false. Otherwise GetInt() decides, so
                                // 1 gives green and 0 gives black.
                                if (zone.Obj.Parent is IPouUnit &&
                                        ((IPouUnit)(zone.Obj.Parent)).LDBaseLogic.E != Enum_LDBaseLogic.R)
                                {
                                    bgBrush = arg.Monitor?.Variable?.Monitor?.PrepareValue?.Equals(
                                            "TRUE", System.StringComparison.CurrentCultureIgnoreCase) == true ?
                                            Background_Boolean_True : Background_Boolean_False;
                                }
                                else
                                {
                                    bgBrush = zone.Obj.GetInt() > 0 ?
                                            Background_Boolean_True : Background_Boolean_False;
                                }
                            }
                            ctx.DrawRectangle(bgBrush, outPen, new Rect(point, zone.Rect.Size));
                            string val = arg.GetValueString();
                            // The same non-R unit condition blanks the argument's own value, so
                            // only the prepared value can appear in such a box.
                            if (zone.Obj.Parent is IPouUnit &&
                                    ((IPouUnit)(zone.Obj.Parent)).LDBaseLogic.E != Enum_LDBaseLogic.R)
                            {
                                val = string.Empty;
                            }
                            // A non-empty PrepareValue is added in angle brackets. A value of 10
                            // with PrepareValue 20 shows 10<20>, while under a non-R unit a
                            // PrepareValue of TRUE shows only <TRUE>.
                            if (!string.IsNullOrEmpty(arg.Monitor?.Variable?.Monitor?.PrepareValue))
                            {
                                val = string.Format(
                                        "{0}<{1}>", val, arg.Monitor.Variable.Monitor.PrepareValue);
                            }
                            // The box text uses the DataText font, is centred and wraps within the
                            // zone width. Boolean outputs get white text so it stands out on the
                            // green or black background.
                            text = GetFormattedText(val, fu);
                            text.TextAlignment = TextAlignment.Center;
                            text.MaxTextWidth = zone.Rect.Width;
                            if (zone.Obj.OutputType?.IsBoolean() == true)
                            {
                                text.SetForegroundBrush(Brushes.White);
                            }
                        }
                        ctx.DrawText(text, point);
                    }
                }
            }
            // Sequences and units are walked the same way. Null children and children without a
            // view are skipped, and each child is placed at p plus its own view rect offset.
            if (obj is IPouSequ)
            {
                IPouSequ sequ = (IPouSequ)obj;
                for (int i = 0; i < sequ.Count; i++)
                {
                    IPouObj child = sequ[i];
                    if (child == null) continue;
                    IPouViewObject cView = child.View;
                    if (cView == null) continue;
                    Render(ctx, new Point(p.X + cView.Rect.X, p.Y + cView.Rect.Y), child);
                }
            }
            if (obj is IPouUnit)
            {
                IPouUnit unit = (IPouUnit)obj;
                for (int i = 0; i < unit.Count; i++)
                {
                    IPouObj child = unit[i];
                    if (child == null) continue;
                    IPouViewObject cView = child.View;
                    if (cView == null) continue;
                    Render(ctx, new Point(p.X + cView.Rect.X, p.Y + cView.Rect.Y), child);
                }
            }
            // An argument's Ex element, when it has a view, is drawn nested at the argument's
            // position plus the offset of Ex's rect.
            if (obj is IPouArg)
            {
                IPouArg arg = (IPouArg)obj;
                if (arg.Ex?.View != null)
                {
                    Render(ctx, new Point(p.X + arg.Ex.View.Rect.X, p.Y + arg.Ex.View.Rect.Y), arg.Ex);
                }
            }
        }

        /// <summary>
        /// 描画時に呼び出されます。
        /// </summary>
        /// <param name="ctx">描画コンテキスト</param>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // Each top-level element is placed at the top-left corner of its own view rect, which
            // becomes the origin for all nested offsets. Null entries and entries without a view
            // are skipped.
            if (Core == null) return;
            for (int i = 0; i < Core.Count; i++)
            {
                IPouObj obj = Core[i];
                if (obj == null || obj.View == null) continue;
                Render(ctx, obj.View.Rect.TopLeft, obj);
            }
        }
    }
}
