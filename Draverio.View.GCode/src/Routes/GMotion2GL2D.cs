/*
 * Converts one G-code motion into point data for 2D GL drawing, working like the 3D converter but
 * dropping Z. Dwell and line motions become a segment of two XY vertices. Rapid line moves get an
 * empty but non-null point set, so they take part in counting but draw nothing. Arcs keep their
 * in-plane axes with Z set to 0.
 */
using System;
using System.Windows.Media.Media3D;
using Draverio.Common.MotionControls.GCode;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Shapes;

namespace Draverio.View.GCode.Routes
{
    public class GMotion2GL2D
    {
        // args.
        private IGMotion motion;
        public GMotion2GL2D(IGMotion _motion)
        {
            this.motion = _motion;
            this.DrawPoints();
        }
        public void Dispose()
        {
            this.glpts0?.Dispose();
            this.motion = null;
            this.glpts0 = null;
        }
        // Motion
        public IGMotion Motion
        {
            get { return this.motion; }
        }
        // Points
        private GLPoints glpts0;
        public GLPoints GLPts0
        {
            get { return this.glpts0; }
        }
        // drawing
        protected void DrawPoints()
        {
            if(this.motion is IGDwellMotion || this.motion is IGLineMotion) {
                GLPurePoints points = new GLPurePoints();
                points.Dimension = 2;
                // The rapid check applies only to line motions. A dwell always gets its two
                // vertices.
                if(this.motion is IGLineMotion && ((IGLineMotion)this.motion).IsRapidMove) {
                    points.Data.Count = 0;
                } else {
                    points.Data.Count = 4;
                    points.Data[0] = (float)motion.P0.X;
                    points.Data[1] = (float)motion.P0.Y;
                    points.Data[2] = (float)motion.P1.X;
                    points.Data[3] = (float)motion.P1.Y;
                }
                this.glpts0 = points;
            }
            else if(this.motion is IGArcMotion) {
                IGArcMotion motion = (IGArcMotion)this.motion;
                GLArcPoints points = new GLArcPoints();
                // The axes come from the full 3D geometry before Z is dropped. As a result, LawerY
                // is derived from the arc's real normal, not from a flattened one.
                Vector3D lawerX = new Point3D(motion.P0.X, motion.P0.Y, motion.P0.Z) - motion.Center;
                Vector3D lawerY = Vector3D.CrossProduct(motion.Normal, lawerX);
                lawerY.Normalize();
                lawerY *= lawerX.Length;
                points.IsFrozen = true;
                points.Dimension = 2;
                // Zeroing Z projects the centre and both axes onto the XY plane, so an arc drawn
                // in another plane appears in projection.
                points.Center = new Point3F((float)motion.Center.X, (float)motion.Center.Y, 0);
                points.LawerX = new Vector3F((float)lawerX.X, (float)lawerX.Y, 0);
                points.LawerY = new Vector3F((float)lawerY.X, (float)lawerY.Y, 0);
                points.Alpha_Closed = false;
                points.Alpha_Start = 0f;
                points.Alpha_End = (float)motion.Angle;
                points.IsFrozen = false;
                points.UpdateData();
                this.glpts0 = points;
            }
        }
    }
}
