/*
 * Draws one ladder unit as a small symbol scaled to the control's size. OnRender first draws an
 * outline chosen by the unit's shape: two vertical bars, a pair of clipped arcs, or a plain
 * horizontal line. It then draws a text symbol chosen by the unit's type and, for some types, a
 * slash in the same box. When Core is replaced, the change handler moves the PropertyChanged
 * subscription from the old unit to the new one and asks for a redraw. Later changes to the unit's
 * Type also trigger a redraw.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Projects.Ladders {
    public class LadUnitIOImage : Control {
        /// <summary>Coreプロパティの依存プロパティ</summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(ILadUnit), typeof(LadUnitIOImage),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>Coreプロパティ</summary>
        public ILadUnit Core {
            // Holds the unit to draw; null leaves the control blank because OnRender returns
            // before drawing anything.
            get { return (ILadUnit)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>CoreプロパティのDependencyPropertyChangedイベントリスナ</summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadUnitIOImage ladunit) ladunit.OnCoreChanged(e);
        }
        /// <summary>CoreプロパティのDependencyPropertyChangedイベントハンドラ</summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            // Unsubscribing first stops a replaced unit from triggering redraws of this control;
            // assigning null only unsubscribes.
            if (e.OldValue is ILadUnit o) o.PropertyChanged -= OnUnitPropertyChanged;
            if (e.NewValue is ILadUnit n) n.PropertyChanged += OnUnitPropertyChanged;
            // Requests a fresh OnRender so the new unit, or a blank control when it is null, is
            // shown.
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx) {
            base.OnRender(ctx);
            var unit = Core;
            if (unit == null) return;
            var width = ActualWidth;
            var height = ActualHeight;
            // The symbol box spans the middle 30 % of the width; for example, width 100 and height
            // 20 give lineLeft 35, lineRight 65 and a centre line at y 10.
            var lineLeft = width * 0.35;
            var lineRight = width * 0.65;
            var lineCenterY = height / 2;
            var pen = new Pen(Brushes.Black, 2);
            // The null-conditional chain lets a missing Type or Shape fall through every case, so
            // no outline is drawn but the text step below still runs.
            switch (unit.Type?.Shape?.E) {
                case Enum_ILadUnitShape.Input:
                    //ON用の記号を表示する
                    ctx.DrawLine(pen, new Point(0, lineCenterY), new Point(lineLeft, lineCenterY));
                    // Leads run from each edge to the box, and the two full-height vertical lines
                    // at lineLeft and lineRight bound it.
                    ctx.DrawLine(pen, new Point(lineRight, lineCenterY), new Point(width, lineCenterY));
                    ctx.DrawLine(pen, new Point(lineLeft, 0), new Point(lineLeft, height));
                    ctx.DrawLine(pen, new Point(lineRight, 0), new Point(lineRight, height));
                    break;
                case Enum_ILadUnitShape.Output: {
                    //微分用の記号を表示する
                    var tu = width * 0.1;
                    // With width 100 and height 20, tu and tv are both 10, so each ellipse is 20
                    // wide and spans the full height.
                    var tv = height / 2;
                    ctx.DrawLine(pen, new Point(0, lineCenterY), new Point(lineLeft, lineCenterY));
                    ctx.DrawLine(pen, new Point(lineRight, lineCenterY), new Point(width, lineCenterY));
                    // The clip keeps only x 35 to 45, and the ellipse centred at x 45 shows just
                    // its left half, an arc that opens to the right.
                    ctx.PushClip(new RectangleGeometry(new Rect(lineLeft,      0, tu, tv * 2)));
                    ctx.DrawEllipse(null, pen, new Point(lineLeft + tu, tv), tu, tv);
                    // Each PushClip needs its own Pop; without it this clip would also cut off the
                    // second arc and the text.
                    ctx.Pop();
                    // Mirror of the first arc: the clip covers x 55 to 65, and the ellipse centred
                    // at x 55 shows only its right half.
                    ctx.PushClip(new RectangleGeometry(new Rect(lineRight - tu,      0, tu, tv * 2)));
                    ctx.DrawEllipse(null, pen, new Point(lineRight - tu, tv), tu, tv);
                    ctx.Pop();
                    break;
                }
                case Enum_ILadUnitShape.HLine: {
                    //横線を表示する
                    ctx.DrawLine(pen, new Point(0, lineCenterY), new Point(width, lineCenterY));
                    break;
                }
            }
            string символ = null;
            string символ2 = null;
            // Text height follows the control with 6 pixels of margin, truncated to an int; height
            // 20 gives 14. At height 6 or less the method stops after the outline and draws no
            // text.
            var fontSize = (int)(height - 6);
            if (fontSize <= 0) return;
            var typeface = new Typeface(new FontFamily("Consolas"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
            // Types not listed here, such as NOT and INV, leave the main symbol null, so at most
            // the slash is drawn.
            switch (unit.Type?.E) {
                case Enum_ILadUnitType.LD:
                case Enum_ILadUnitType.LDI:
                    символ = "|";
                    break;
                case Enum_ILadUnitType.LDP:
                case Enum_ILadUnitType.LDPI:
                case Enum_ILadUnitType.MEP:
                    символ = "↑";
                    break;
                case Enum_ILadUnitType.LDF:
                case Enum_ILadUnitType.LDFI:
                case Enum_ILadUnitType.MEF:
                    символ = "↓";
                    break;
                case Enum_ILadUnitType.SET:
                    символ = "S";
                    break;
                case Enum_ILadUnitType.RST:
                    символ = "R";
                    break;
                case Enum_ILadUnitType.LDWEQ:
                    символ = "W==";
                    break;
                case Enum_ILadUnitType.LDWNE:
                    символ = "W<>";
                    break;
                case Enum_ILadUnitType.LDWG:
                    символ = "W>";
                    break;
                case Enum_ILadUnitType.LDWL:
                    символ = "W<";
                    break;
                case Enum_ILadUnitType.LDWGE:
                    символ = "W>=";
                    break;
                case Enum_ILadUnitType.LDWLE:
                    символ = "W<=";
                    break;
                case Enum_ILadUnitType.LDDEQ:
                    символ = "D==";
                    break;
                case Enum_ILadUnitType.LDDNE:
                    символ = "D<>";
                    break;
                case Enum_ILadUnitType.LDDG:
                    символ = "D>";
                    break;
                case Enum_ILadUnitType.LDDL:
                    символ = "D<";
                    break;
                case Enum_ILadUnitType.LDDGE:
                    символ = "D>=";
                    break;
                case Enum_ILadUnitType.LDDLE:
                    символ = "D<=";
                    break;
                case Enum_ILadUnitType.LDFEQ:
                    символ = "F==";
                    break;
                case Enum_ILadUnitType.LDFNE:
                    символ = "F<>";
                    break;
                case Enum_ILadUnitType.LDFG:
                    символ = "F>";
                    break;
                case Enum_ILadUnitType.LDFL:
                    символ = "F<";
                    break;
                case Enum_ILadUnitType.LDFGE:
                    символ = "F>=";
                    break;
                case Enum_ILadUnitType.LDFLE:
                    символ = "F<=";
                    break;
            }
            // The slash is chosen separately so it can overlay the main symbol. LDI gets both "|"
            // and "/" in the same box, while NOT and INV get only the slash.
            switch (unit.Type?.E) {
                case Enum_ILadUnitType.NOT:
                case Enum_ILadUnitType.LDI:
                case Enum_ILadUnitType.INV:
                case Enum_ILadUnitType.LDPI:
                case Enum_ILadUnitType.LDFI:
                    символ2 = "/";
                    break;
            }
            // The text is laid out in a box as wide as the symbol area, starting at lineLeft and
            // centred within it, and is centred vertically by its own measured height.
            if (!string.IsNullOrEmpty(символ)) {
                var formattedText = new FormattedText(символ, System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black);
                formattedText.MaxTextWidth = lineRight - lineLeft;
                formattedText.TextAlignment = TextAlignment.Center;
                ctx.DrawText(formattedText, new Point(lineLeft, (height - formattedText.Height) / 2));
            }
            // Uses the same box and origin as the main symbol and is drawn after it, so it is
            // painted on top.
            if (!string.IsNullOrEmpty(символ2)) {
                var formattedText = new FormattedText(символ2, System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black);
                formattedText.MaxTextWidth = lineRight - lineLeft;
                formattedText.TextAlignment = TextAlignment.Center;
                ctx.DrawText(formattedText, new Point(lineLeft, (height - formattedText.Height) / 2));
            }
        }
        private void OnUnitPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only a Type change causes a redraw, since both the shape and the symbol are read
            // from Type; the unit's other property changes are ignored.
            switch (e.PropertyName) {
                case nameof(ILadUnit.Type): {
                    InvalidateVisual();
                    break;
                }
            }
        }
    }
}
