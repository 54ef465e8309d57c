/*
 * Converts one G-code motion into 3D point data for GL drawing. Dwell and line motions become a
 * two-vertex segment from P0 to P1. Arc motions become arc points defined by a centre, two
 * in-plane axes and a sweep angle. Any other motion type leaves GLPts0 null, and callers must
 * check for that. Dispose releases the point data and drops both references.
 */
using System;
using System.Windows.Media.Media3D;
using Draverio.Common.MotionControls.GCode;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Shapes;

namespace Draverio.View.GCode.Routes
{
    public class GMotion2GL
    {
        // args.
        private IGMotion motion;
        public GMotion2GL(IGMotion _motion)
        {
            this.motion = _motion;
            // The points are built once, at construction. Later changes to the motion are not
            // reflected.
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
            // Each vertex takes three floats, in the order P0.X, P0.Y, P0.Z, P1.X, P1.Y, P1.Z.
            if(this.motion is IGDwellMotion || this.motion is IGLineMotion) {
                GLPurePoints points = new GLPurePoints();
                points.Dimension = 3;
                points.Data.Count = 6;
                points.Data[0] = (float)motion.P0.X;
                points.Data[1] = (float)motion.P0.Y;
                points.Data[2] = (float)motion.P0.Z;
                points.Data[3] = (float)motion.P1.X;
                points.Data[4] = (float)motion.P1.Y;
                points.Data[5] = (float)motion.P1.Z;
                this.glpts0 = points;
            }
            else if(this.motion is IGArcMotion) {
                IGArcMotion motion = (IGArcMotion)this.motion;
                GLArcPoints points = new GLArcPoints();
                // LawerX runs from the centre to the start point, so its length is the arc radius.
                Vector3D lawerX = new Point3D(motion.P0.X, motion.P0.Y, motion.P0.Z) - motion.Center;
                // Normal × LawerX lies in the arc's plane, perpendicular to LawerX. It is
                // normalised and then scaled to the radius. For example, centre (0,0,0), start
                // (2,0,0) and normal (0,0,1) give LawerX (2,0,0) and LawerY (0,2,0).
                Vector3D lawerY = Vector3D.CrossProduct(motion.Normal, lawerX);
                lawerY.Normalize();
                lawerY *= lawerX.Length;
                // Every arc property is assigned between setting IsFrozen to true and back to
                // false, and UpdateData is called afterwards.
                points.IsFrozen = true;
                points.Dimension = 3;
                points.Center = new Point3F((float)motion.Center.X, (float)motion.Center.Y, (float)motion.Center.Z);
                points.LawerX = new Vector3F((float)lawerX.X, (float)lawerX.Y, (float)lawerX.Z);
                points.LawerY = new Vector3F((float)lawerY.X, (float)lawerY.Y, (float)lawerY.Z);
                points.Alpha_Closed = false;
                points.Alpha_Start = 0f;
                // The sweep starts at 0 along LawerX and ends at the motion's angle, turning
                // toward LawerY. The arc is left open.
                points.Alpha_End = (float)motion.Angle;
                points.IsFrozen = false;
                points.UpdateData();
                this.glpts0 = points;
            }
        }
    }
}
