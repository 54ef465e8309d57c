/*
 * Draws only the LINE entities of the model's graph path whose IsReal is false, as one dashed,
 * unfilled geometry. It replaces the base drawing, which renders the rest of the path in solid
 * black. Pen thickness is set inversely to the panel's scale before drawing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using DXFEntityType = Draverio.Common.DXF.EntityType;

namespace Draverio.Common.DXF {
    public class DXFDashImage : DXFImage {
        // << Constructor & Destructor >> ///////////////////////////////////
        #region Constructor & Destructor

        public DXFDashImage(DXFImagePanel _parent, DXFModel _model) :
            base(_parent, _model) { }

        #endregion

        // << Operations >> /////////////////////////////////////////////////
        #region Interface

        public override void DrawImage() {
            using (var dc = this.RenderOpen()) {
                // DashPen is a static pen shared by every DXFImage, so this changes it for all of
                // them. Example: Scale 4 gives 0.25.
                DashPen.Thickness = 1.0 / parent.Scale;


                StreamGeometry geom = new StreamGeometry();
                using (StreamGeometryContext ctx = geom.Open()) {
                    // An open, unfilled figure at the origin exists before any entity renders into
                    // the context.
                    ctx.BeginFigure(new Point(0, 0), false, false);
                    foreach (var e in model.Graph.Path) {
                        if (e.Entity.Type == DXFEntityType.LINE) {
                            // Only lines with IsReal false are rendered here, and every other
                            // entity is skipped.
                            if (!((DXFLine)e.Entity).IsReal) {
                                e.Entity.Render(dc, ctx);
                            }
                        }
                    }
                }

                // Stroking happens after the using block closes the stream context; a
                // StreamGeometry must be closed before it can be drawn.
                dc.DrawGeometry(null, DashPen, geom);
            }
        }

        #endregion
    }
}
