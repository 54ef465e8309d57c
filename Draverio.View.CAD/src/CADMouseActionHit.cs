/*
 * Draws a small filled square on the GL canvas at the point of the current hit mouse action.
 * Setting HitAction shows the marker, or hides it when the value is null, and requests an update.
 * DrawingOverride then fills a square centred on HitAction.Point, sized so that it keeps a fixed
 * size of 10 after the canvas scale is applied.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using System.Windows;

namespace Draverio.View.CAD
{
    public class CADMouseActionHit : GLSpirit
    {
        public CADMouseActionHit(GLCanvas _parent, CADEditor _editor) : base(_parent)
        {
            editor = _editor;
            // The marker never takes hit tests and stays hidden until HitAction is set.
            IsHitTestVisible = false;
            IsVisible = false;
            // The constructor adds the marker to the second canvas layer itself, so the canvas
            // needs at least two layers.
            parent.Layers[1].Children.Add(this);
        }

        //##################################################
        #region Prop

        public ICADMouseAction HitAction
        {
            get => (ICADMouseAction)GetValue(HitActionProperty);
            set => SetValue(HitActionProperty, value);
        }
        public static readonly DependencyProperty HitActionProperty = DependencyProperty.Register(
            "HitAction", typeof(ICADMouseAction), typeof(CADMouseActionHit), new PropertyMetadata
            (null, OnPropertyChanged_HitAction));
        private static void OnPropertyChanged_HitAction(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADMouseActionHit) ((CADMouseActionHit)d).OnHitActionChanged(e);
        }
        private void OnHitActionChanged(DependencyPropertyChangedEventArgs e)
        {
            // Null hides the marker; any action shows it.
            IsVisible = HitAction != null;
            Update();
        }

        #endregion
        //##################################################

        //##################################################
        #region Method

        protected override void UpdatingOverride()
        {
        }
        protected override void DrawingOverride()
        {
            base.DrawingOverride();

            if (HitAction == null) return;

            var s = parent.FillShader;
            s.Use();
            // The fill shader draws in the editor's MousePointHitColor.
            s.SetVec4("color", 1, CADEditor.MousePointHitColor.GetData());

            // The side is divided by ScaleX so it stays at 10 after scaling; with ScaleX 2 the
            // square is 5 units wide, from X − 2.5 to X + 2.5.
            var o = 10 / parent.ScaleX;
            var p = HitAction.Point;
            var l = p.X - o / 2;
            var u = p.Y - o / 2;
            var r = p.X + o / 2;
            var d = p.Y + o / 2;
            // The square is drawn as two triangles, (l,u)(r,u)(l,d) and (r,d)(l,d)(r,u), which
            // share the diagonal from (r,u) to (l,d).
            GLFunc.glBegin(GLFunc.GL_TRIANGLES);
            GLFunc.glVertex2f(l, u);
            GLFunc.glVertex2f(r, u);
            GLFunc.glVertex2f(l, d);
            GLFunc.glVertex2f(r, d);
            GLFunc.glVertex2f(l, d);
            GLFunc.glVertex2f(r, u);
            GLFunc.glEnd();
        }

        #endregion
        //##################################################

        //##################################################
        #region Variable

        private CADEditor editor;

        #endregion
        //##################################################
    }
}
