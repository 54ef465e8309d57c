/*
 * Draws a small output marker box beside the first element of the net held in Core, but only when
 * a walk along that element's chain allows it. OnRender follows Core[0] through jump targets and
 * sequence children until something stops the walk, and a stop at a unit whose logic is X or R
 * suppresses the marker. Changes to Core or IsSelected, and the pointer entering or leaving, each
 * call InvalidateVisual so that OnRender runs again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;

namespace Draverio.View.CodeSys
{
    /// <summary>
    /// 出力空白ボタンを提供します。
    /// </summary>
    public class PouNetOutputEmptyButton : Control
    {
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
                DependencyProperty.Register("Core", typeof(IPouNet), typeof(PouNetOutputEmptyButton),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// This is the change callback of CoreProperty; the type test keeps the cast valid before
        /// the call goes on to the overridable instance handler.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouNetOutputEmptyButton) ((PouNetOutputEmptyButton)d).OnCoreChanged(e);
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
        /// 選択中かを取得設定します。
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// 依存関係プロパティを取得します。
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
                DependencyProperty.Register("IsSelected", typeof(bool), typeof(PouNetOutputEmptyButton),
                new PropertyMetadata(false, OnPropertyChanged_IsSelected));

        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouNetOutputEmptyButton) ((PouNetOutputEmptyButton)d).OnIsSelectedChanged(e);
        }

        /// <summary>
        /// IsSelectedプロパティが変更された時に呼び出されます。
        /// </summary>
        /// <param name="e">引数</param>
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// 描画時に呼び出されます。
        /// </summary>
        /// <param name="ctx">描画コンテキスト</param>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // Nothing is drawn without a net, a first element, or a view for that element. The
            // marker position comes from this first element's view even when the walk below moves
            // on.
            if (Core == null) return;
            IPouObj obj = Core[0];
            if (obj == null) return;
            IPouViewObject view = obj.View;
            if (view == null) return;
            // bp stays true unless the walk stops at a unit whose logic is X or R. A walk that
            // runs out of objects also leaves it true.
            bool bp = true;
            while (obj != null)
            {
                if (obj is IPouUnit)
                {
                    IPouUnit unit = (IPouUnit)obj;
                    // A unit always ends the walk. Logic X or R clears bp, and any other logic
                    // keeps it.
                    if (unit.LDBaseLogic.E == Enum_LDBaseLogic.X) bp = false;
                    if (unit.LDBaseLogic.E != Enum_LDBaseLogic.R)
                    {
                        break;
                    }
                    else
                    {
                        bp = false;
                        break;
                    }
                }
                else if (obj is IPouFrom)
                {
                    // A jump element continues from its To target, then climbs the Parent links to
                    // the outermost container, so the walk resumes at the top of the target's
                    // tree.
                    obj = ((IPouFrom)obj).To;
                    while (obj.Parent != null) obj = obj.Parent;
                }
                else if (obj is IPouSequ)
                {
                    IPouSequ parent = (IPouSequ)obj;
                    // An OR sequence continues into its last child and a MOVE sequence into the
                    // child at index 1. An AND sequence or any other kind stops the walk and
                    // leaves bp unchanged.
                    if (parent.E == Enum_PouObj.AND)
                    {
                        break;
                    }
                    else if (parent.E == Enum_PouObj.OR)
                    {
                        obj = parent[parent.Count - 1];
                    }
                    else if (parent.E == Enum_PouObj.MOVE)
                    {
                        obj = parent[1];
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            if (bp)
            {
                double umW = 16;
                double umH = 8;
                // Centres a 16 by 8 box 16 units to the right of the output point. For OutputPoint
                // (100, 40) the rect starts at X 108, Y 36, so its centre lands at (116, 40).
                double umX = view.OutputPoint.X + 16 - umW / 2;
                double umY = view.OutputPoint.Y - umH / 2;
                Rect rect = new Rect(umX, umY, umW, umH);
                Brush fillBrush = Brushes.Transparent;
                Pen outlinePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 128, 128, 128)), 0.75);
                // Selection swaps the transparent fill and thin grey outline for a pink fill and a
                // darker outline twice as thick.
                if (IsSelected)
                {
                    fillBrush = new SolidColorBrush(Color.FromArgb(255, 224, 160, 160));
                    outlinePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 96, 96, 96)), 1.5);
                }
                ctx.DrawRectangle(fillBrush, outlinePen, rect);
                // The hover overlay is a half-transparent grey drawn over the same rect after the
                // base box, so it tints whichever fill was chosen.
                if (IsMouseOver)
                {
                    fillBrush = new SolidColorBrush(Color.FromArgb(128, 192, 192, 192));
                    ctx.DrawRectangle(fillBrush, null, rect);
                }
            }
        }

        /// <summary>
        /// マウスが要素に来たときに呼び出されます。
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            // OnRender reads IsMouseOver, so this repaint shows the hover overlay as the pointer
            // arrives.
            base.OnMouseEnter(e); InvalidateVisual();
        }

        /// <summary>
        /// マウスが要素から離れた時に呼び出されます。
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            // Repaints so the hover overlay drawn by OnRender goes away.
            base.OnMouseEnter(e); InvalidateVisual();
        }
    }
}
