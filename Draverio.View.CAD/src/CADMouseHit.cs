/*
 * Draws a highlight of whichever CAD object is assigned to HitObject. The control sits in canvas
 * layer 1 and is itself excluded from hit testing, so the highlight cannot become the next hit.
 * Each change of HitObject releases the previous renderer and builds one for the new object, drawn
 * with the hit pen.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.HitTest;
using Draverio.GL.Spirits;
using Draverio.GL.Shapes;

namespace Draverio.View.CAD
{
    public class CADMouseHit : GLVAOVBOSpirit
    {
        //============================

        private CADEditor editor;

        private CADObject2GLSpirit cad2gl;

        //============================

        public CADMouseHit(GLCanvas _parent, CADEditor _editor)
            :base(_parent, false)
        {
            this.editor = _editor;
            this.parent.Layers[1].Children.Add(this);
            this.IsHitTestVisible = false;
        }

        //============================

        public static readonly DependencyProperty HitObjectProperty =
            DependencyProperty.Register("HitObject", typeof(ICADObject), typeof(CADMouseHit),
            new PropertyMetadata(null, (d, e) =>
            {
                if (d is CADMouseHit cont) cont.OnHitObjectChanged(e);
            }));

        public ICADObject HitObject
        {
            get => (ICADObject)GetValue(CADMouseHit.HitObjectProperty);
            set => SetValue(CADMouseHit.HitObjectProperty, value);
        }

        private void OnHitObjectChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ICADObject oldvalue)
            {
                // The old object's renderer is released first; cad2gl stays null when the new
                // value is null.
                this.cad2gl.Clear();
                this.cad2gl.DisposeIgnoreTarget();
                this.cad2gl = null;
            }
            if (e.NewValue is ICADObject newvalue)
            {
                // An object the editor already renders is mirrored into this control; otherwise a
                // fresh renderer is built that draws into this control.
                this.cad2gl = this.editor?.CAD2GLGetSpirit(newvalue);
                if (this.cad2gl == null) this.cad2gl = new CADObject2GLSpirit(this.editor, newvalue, this, true);
                else this.cad2gl = this.cad2gl.CreateMirror(this);
                this.cad2gl.Name = "鼠标命中显示镜像";
                this.UniformPen = CADEditor.HitPen;
            }
        }

        //============================
    }
}
