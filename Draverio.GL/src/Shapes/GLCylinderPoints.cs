/*
 * Extrudes a two-dimensional outline into a three-dimensional grid of points. Each (x, y) pair of
 * the outline is placed in space as SurfaceCenter + x·SurfaceLawerX + y·SurfaceLawerY. The placed
 * outline is then copied into Accuracy + 1 evenly spaced layers along Shooter. MatrixManage in the
 * base class writes the resulting grid (outline size × layer count) in the layout of the current
 * draw code. Each property setter stores its value, raises IvProp and rebuilds through UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Gcore;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// 拉伸图形。
    /// </summary>
    public class GLCylinderPoints : GLDispersePoints
    {
        private GLPoints surface = null;
        /// <summary>
        /// Placement of the outline: the center point and the two axis vectors that carry outline
        /// coordinates (x, y) into 3D space.
        /// </summary>
        private Point3F surfacecenter;
        private Vector3F surfacelawerx;
        private Vector3F surfacelawery;
        /// <summary>
        /// Extrusion vector; the last layer of points is the placed outline moved by exactly this
        /// vector.
        /// </summary>
        private Vector3F shooter;

        public GLCylinderPoints()
        {
        }

        /// <summary>
        /// 拉伸表面。
        /// </summary>
        public GLPoints Surface { get { return surface; } set { _SetSurface(value); } }

        /// <summary>
        /// 表面中心。
        /// </summary>
        public Point3F SurfaceCenter { get { return surfacecenter; } set { _SetSurfaceCenter(value); } }

        /// <summary>
        /// 表面X向量。
        /// </summary>
        public Vector3F SurfaceLawerX { get { return surfacelawerx; } set { _SetSurfaceLawerX(value); } }

        /// <summary>
        /// 表面Y向量。
        /// </summary>
        public Vector3F SurfaceLawerY { get { return surfacelawery; } set { _SetSurfaceLawerY(value); } }

        /// <summary>
        /// 拉伸射线。
        /// </summary>
        public Vector3F Shooter { get { return shooter; } set { _SetShooter(value); } }

        protected void _SetSurface(GLPoints value)
        {
            surface = value;
            IvProp(nameof(Surface));
            if (surface != null)
            {
                // The outline must hold two floats per point, because UpdateData reads
                // surface.Data in (x, y) pairs. Freezing around the two changes groups them; the
                // UpdateData overrides shown here return at once while IsFrozen is set.
                surface.IsFrozen = true;
                surface.Dimension = 2;
                surface.GL_DrawCode = Core.GL_LINE_STRIP;
                surface.IsFrozen = false;
            }
            UpdateData();
        }

        protected void _SetSurfaceCenter(Point3F value)
        {
            surfacecenter = value;
            IvProp(nameof(SurfaceCenter));
            UpdateData();
        }

        protected void _SetSurfaceLawerX(Vector3F value)
        {
            surfacelawerx = value;
            IvProp(nameof(SurfaceLawerX));
            UpdateData();
        }

        protected void _SetSurfaceLawerY(Vector3F value)
        {
            surfacelawery = value;
            IvProp(nameof(SurfaceLawerY));
            UpdateData();
        }

        protected void _SetShooter(Vector3F value)
        {
            shooter = value;
            IvProp(nameof(Shooter));
            UpdateData();
        }

        /// <summary>
        /// Creates a fresh instance and copies all state into it through Load, which runs the
        /// base-class copies first.
        /// </summary>
        public override GLPoints Clone()
        {
            GLCylinderPoints ret = new GLCylinderPoints();
            ret.Load(this);
            return ret;
        }

        public override void Load(GLPoints _that)
        {
            // Fields are assigned directly rather than through the setters, so loading raises no
            // IvProp and does not rebuild. A null outline stays null, and a non-null one is
            // replaced by its Clone instead of the source's instance.
            base.Load(_that);
            if (!(_that is GLCylinderPoints))
                return;
            GLCylinderPoints that = (GLCylinderPoints)_that;
            surface = that.surface?.Clone();
            surfacecenter = that.surfacecenter;
            surfacelawerx = that.surfacelawerx;
            surfacelawery = that.surfacelawery;
            shooter = that.shooter;
        }

        public override void UpdateData()
        {
            if (IsFrozen) return;
            // Without an outline nothing is rebuilt and Data keeps whatever it held before.
            if (surface == null) return;
            IvUpdating();
            // The outline is rebuilt first so its Data is current before it is read.
            surface.UpdateData();
            List<Point3F> surfacedata = new List<Point3F>();
            List<Point3F> data = new List<Point3F>();

            // Example: outline point (1, 2) with center (0, 0, 5), X axis (1, 0, 0) and Y axis (0,
            // 1, 0) maps to (1, 2, 5).
            for (int i = 0; i < surface.Data.Count; i += 2)
            {
                float x = surface.Data[i];
                float y = surface.Data[i + 1];
                float xx = surfacecenter.X + surfacelawerx.X * x + surfacelawery.X * y;
                float yy = surfacecenter.Y + surfacelawerx.Y * x + surfacelawery.Y * y;
                float zz = surfacecenter.Z + surfacelawerx.Z * x + surfacelawery.Z * y;
                surfacedata.Add(new Point3F(xx, yy, zz));
            }
            // The loop runs Accuracy + 1 times so both ends are included. With Accuracy 4, the
            // layers sit at 0, 0.25, 0.5, 0.75 and 1 times Shooter, so a 3-point outline yields 15
            // points stored layer after layer. The float cast keeps the division from truncating
            // every layer but the last to offset 0.
            for (int accu = 0; accu <= Accuracy; accu++)
            {
                Vector3F insertshooter = shooter * ((float)accu / Accuracy);
                foreach (Point3F pt in surfacedata)
                    data.Add(pt + insertshooter);
            }
            // Width is the number of points per layer and height is the number of layers. An
            // outline with no points gives an empty grid.
            MatrixManage(data, surfacedata.Count(), surfacedata.Count() == 0 ? 0 : data.Count() / surfacedata.Count());
            IvUpdated();
        }
    }
}
