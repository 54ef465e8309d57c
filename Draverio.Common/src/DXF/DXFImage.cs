/*
 * Renders a DXF model into a WPF DrawingVisual. DrawImage draws short origin axes, then streams
 * the model's graph path into one StreamGeometry stroked in black. A LINE whose IsReal is false is
 * not drawn; instead it starts a new figure at its end point, so it moves the current point
 * without stroking. Both pens are static and get their thickness from parent.Scale on each draw.
 * Each call replaces the previous drawing, since RenderOpen discards earlier content.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using DXFEntityType = Draverio.Common.DXF.EntityType;

namespace Draverio.Common.DXF {
    public class DXFImage : DrawingVisual {
        /// <summary>
        /// Shared by every instance; its thickness is overwritten on each DrawImage.
        /// </summary>
        public static readonly Pen BlackPen = new Pen(Brushes.Black, 1);
        /// <summary>
        /// The dash and gap of 1 and 4 are multiples of the pen thickness, so the pattern scales
        /// with the thickness set from parent.Scale.
        /// </summary>
        public static readonly Pen DashPen = new Pen(Brushes.Black, 1) {
            DashStyle = new DashStyle(new List<double>() { 1.0, 4.0 }, 0.0)
        };
        protected DXFImagePanel parent;
        protected DXFModel model;

        // << Constructor & Destructor >> ///////////////////////////////////
        #region Constructor & Destructor

        public DXFImage(DXFImagePanel _parent, DXFModel _model) {
            parent = _parent;
            model = _model;
        }

        #endregion

        // << Operations >> /////////////////////////////////////////////////
        #region Interface

        public virtual void DrawImage() {
            using (var dc = this.RenderOpen()) {
                BlackPen.Thickness = 1.0 / parent.Scale;
                DashPen.Thickness = 1.0 / parent.Scale;
                // Axis marks are 10 divided by Scale long. Example: Scale 2 gives 5-unit marks
                // drawn 0.5 thick.
                dc.DrawLine(BlackPen, new Point(0, 0), new Point(10.0 / parent.Scale, 0));
                dc.DrawLine(BlackPen, new Point(0, 0), new Point(0, 10.0 / parent.Scale));


                StreamGeometry geom = new StreamGeometry();
                using (StreamGeometryContext ctx = geom.Open()) {
                    ctx.BeginFigure(new Point(0, 0), false, false);
                    foreach (var e in model.Graph.Path) {
                        if (e.Entity.Type == DXFEntityType.LINE) {
                            if (!((DXFLine)e.Entity).IsReal) {
                                // Beginning an unfilled, unclosed figure at e.End.P moves the
                                // current point there, leaving a gap where the hidden line would
                                // be.
                                ctx.BeginFigure(e.End.P, false, false);
                            }
                            else {
                                e.Entity.Render(dc, ctx);
                            }
                        }
                        else {
                            e.Entity.Render(dc, ctx);
                        }
                    }
                }

                // The geometry is stroked only after its context is closed, and the null brush
                // means no fill.
                dc.DrawGeometry(null, BlackPen, geom);
            }
        }

        #endregion
    }
}
