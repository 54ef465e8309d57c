/*
 * Marks the point of the current mouse hit action with a filled square, as a GL sprite on the
 * ObjectSnap layer. Setting HitAction shows the sprite only when the value is non-null, then calls
 * Update. DrawingOverride fills the square in MousePointHitColor at the action's Point.
 */
namespace Draverio.View.CAD
{
    using System.Windows;

    using GL;
    using GL.Canvas;
    using GL.Spirits;

    using Common.UI;
    using Common.CAD.Shapes.Commands;

    public class CADMouseActionHit : GLSpirit
    {

        private CADEditor editor;

        public CADMouseActionHit(GLCanvas _parent, CADEditor _editor) : base(_parent) {
            this.editor = _editor;
            this.IsHitTestVisible = false;
            this.IsVisible = false;
            parent.Layers[(int)Enum_CADLayer.ObjectSnap].Children.Add(this);
        }


        public static readonly DependencyProperty HitActionProperty = DependencyProperty.Register(
            "HitAction", typeof(ICADMouseAction), typeof(CADMouseActionHit),
            new PropertyMetadata(null, OnPropertyChanged_HitAction));

        public ICADMouseAction HitAction
        {
            get {
                return (ICADMouseAction)GetValue(HitActionProperty);
            }
            set {
                SetValue(HitActionProperty, value);
            }
        }
        private static void OnPropertyChanged_HitAction(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is CADMouseActionHit) {
                ((CADMouseActionHit)d).OnHitActionChanged(e);
            }
        }
        /// <summary>
        /// The sprite is visible only while a hit action is set.
        /// </summary>
        private void OnHitActionChanged(DependencyPropertyChangedEventArgs e) {
            IsVisible = HitAction != null;
            Update();
        }


        protected override void UpdatingOverride() {

        }

        protected override void DrawingOverride() {
            base.DrawingOverride();

            // Guards the draw in case it runs after HitAction has been cleared.
            if (HitAction == null) { return; }
            Shader face = parent.FillShader;
            face.Use();
            face.SetVec4("color", 1, GL.Extension.GetData(CADEditor.MousePointHitColor));

            // The square's side is 10/ScaleX, centred on the hit point. For example, with ScaleX 2
            // the side is 5 and the corners sit at pX±2.5, pY±2.5.
            float v = 10 / parent.ScaleX;
            float pX = HitAction.Point.X;
            float pY = HitAction.Point.Y;
            float sX = pX - v / 2;
            float sY = pY - v / 2;
            float eX = pX + v / 2;
            float eY = pY + v / 2;
            // Primitive 4 is GL triangles. The vertices form (s,s),(e,s),(s,e) and
            // (e,e),(s,e),(e,s), two triangles that together fill the square.
            GLFunc.glBegin(4);
            GLFunc.glVertex2f(sX, sY);
            GLFunc.glVertex2f(eX, sY);
            GLFunc.glVertex2f(sX, eY);
            GLFunc.glVertex2f(eX, eY);
            GLFunc.glVertex2f(sX, eY);
            GLFunc.glVertex2f(eX, sY);
            GLFunc.glEnd();

        }

    }

}
