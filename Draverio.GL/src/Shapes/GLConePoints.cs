/*
 * Builds a 3D surface between two 2D outline shapes. The bottom outline is placed in the plane
 * given by SurfaceCenter, SurfaceLawerX and SurfaceLawerY, and the top one in the same plane moved
 * by Shooter. Accuracy + 1 rows are then interpolated linearly from each bottom point to the top
 * point with the same index and passed to MatrixManage as a grid. The setters keep the caller's
 * outline objects and each UpdateData rebuilds them first, so changes to them show on the next
 * rebuild; Load clones them instead.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    public class GLConePoints : GLDispersePoints
    {
        /// <summary>
        /// Outline shapes; both must be set before UpdateData builds anything.
        /// </summary>
        private GLPoints surfacebottom;
        private GLPoints surfacetop;

        private Point3F surfacecenter;
        private Vector3F surfacelawerx;
        private Vector3F surfacelawery;
        /// <summary>
        /// Offset from the bottom plane to the top one; the top outline is shifted, not rotated.
        /// </summary>
        private Vector3F shooter;
        
        public GLConePoints()
            :base()
        {
            // The output grid is 3D, so the shape's dimension starts as 3.
            Dimension = 3;
        }
        /// <summary>
        /// 底部曲面
        /// </summary>
        public GLPoints SurfaceBottom
        {
            get{ return surfacebottom; }
            set{ _SetSurfaceBottom(value); }
        }
        /// <summary>
        /// 顶部曲面
        /// </summary>
        public GLPoints SurfaceTop
        {
            get { return surfacetop; }
            set { _SetSurfaceTop(value); }
        }
        /// <summary>
        /// 中心点
        /// </summary>
        public Point3F SurfaceCenter
        {
            get { return surfacecenter; }
            set { _SetSurfaceCenter(value); }
        }
        /// <summary>
        /// 基向量x
        /// </summary>
        public Vector3F SurfaceLawerX
        {
            get { return surfacelawerx; }
            set { _SetSurfaceLawerX(value); }
        }
        /// <summary>
        /// 基向量y
        /// </summary>
        public Vector3F SurfaceLawerY
        {
            get { return surfacelawery; }
            set { _SetSurfaceLawerY(value); }
        }
        /// <summary>
        /// 顶部坐标
        /// </summary>
        public Vector3F Shooter
        {
            get { return shooter; }
            set { _SetShooter(value); }
        }

        /// <summary>
        /// 设置底部曲面
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetSurfaceBottom(GLPoints value)
        {
            surfacebottom = value;
            IvProp("SurfaceBottom");
            if (surfacebottom != null)
            {
                // UpdateData reads the outline's Data two floats at a time as x, y, which is why
                // the outline is set to Dimension 2 and line-strip drawing here; the freeze is
                // lifted at the end even if the outline was frozen before.
                surfacebottom.IsFrozen = true;
                surfacebottom.Dimension = 2;
                surfacebottom.GL_DrawCode = GL_API.GL_LINE_STRIP;
                surfacebottom.IsFrozen = false;
            }
            UpdateData();
        }
        /// <summary>
        /// 设置顶部曲面
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetSurfaceTop(GLPoints value)
        {
            surfacetop = value;
            IvProp("SurfaceTop");
            if (surfacetop != null)
            {
                // Same preparation as for the bottom outline.
                surfacetop.IsFrozen = true;
                surfacetop.Dimension = 2;
                surfacetop.GL_DrawCode = GL_API.GL_LINE_STRIP;
                surfacetop.IsFrozen = false;
            }
            UpdateData();
        }
        /// <summary>
        /// 设置中心点
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetSurfaceCenter(Point3F value)
        {
            surfacecenter = value;
            IvProp("SurfaceCenter");
            UpdateData();
        }
        /// <summary>
        /// 设置基向量x
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetSurfaceLawerX(Vector3F value)
        {
            surfacelawerx = value;
            IvProp("SurfaceLawerX");
            UpdateData();
        }
        /// <summary>
        /// 设置基向量y
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetSurfaceLawerY(Vector3F value)
        {
            surfacelawery = value;
            IvProp("SurfaceLawerY");
            UpdateData();
        }
        /// <summary>
        /// 设置顶部坐标
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetShooter(Vector3F value)
        {
            shooter = value;
            IvProp("Shooter");
            UpdateData();
        }

        public override GLPoints Clone()
        {
            GLConePoints r = new GLConePoints();
            r.Load(this);
            return r;
        }
        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            if (!(_that is GLConePoints))
                return;
            GLConePoints p = (GLConePoints)_that;

            // Outlines are cloned, unlike in the setters, so the copy rebuilds from outlines of
            // its own.
            surfacebottom = p.surfacebottom?.Clone();
            surfacetop = p.surfacetop?.Clone();
            surfacecenter = p.surfacecenter;
            surfacelawerx = p.surfacelawerx;
            surfacelawery = p.surfacelawery;
            shooter = p.shooter;
        }

        public override void UpdateData()
        {
            if (is_frozen)
                return;
            // With either outline missing the method returns with the data unchanged.
            if (surfacebottom == null)
                return;
            if (surfacetop == null)
                return;
            IvUpdating();
            // Both outlines are rebuilt first so their Data matches their current settings.
            surfacebottom.UpdateData();
            surfacetop.UpdateData();
            List<Point3F> bottom = new List<Point3F>();
            List<Point3F> top = new List<Point3F>();
            List<Point3F> lists = new List<Point3F>();
            for (int t = 0; t < surfacebottom.Data.Count; t += 2)
            {
                float x = surfacebottom.Data[t];
                float y = surfacebottom.Data[t + 1];
                // Outline coordinate (x, y) maps to center + LawerX·x + LawerY·y. Example: center
                // (0,0,0), LawerX (1,0,0) and LawerY (0,0,1) turn (2, 3) into (2, 0, 3).
                float _x = surfacecenter.X + surfacelawerx.X * x + surfacelawery.X * y;
                float _y = surfacecenter.Y + surfacelawerx.Y * x + surfacelawery.Y * y;
                float _z = surfacecenter.Z + surfacelawerx.Z * x + surfacelawery.Z * y;
                bottom.Add(new Point3F(_x, _y, _z));
            }
            for (int t = 0; t < surfacetop.Data.Count; t += 2)
            {
                float x = surfacetop.Data[t];
                float y = surfacetop.Data[t + 1];
                // The top outline uses the same plane, shifted by Shooter.
                float _x = surfacecenter.X + shooter.X + surfacelawerx.X * x + surfacelawery.X * y;
                float _y = surfacecenter.Y + shooter.Y +surfacelawerx.Y * x + surfacelawery.Y * y;
                float _z = surfacecenter.Z + shooter.Z +surfacelawerx.Z * x + surfacelawery.Z * y;
                top.Add(new Point3F(_x, _y, _z));
            }
            for (int depth = 0; depth <= Accuracy; depth++)
            {
                for (int i = 0; i < bottom.Count(); i++)
                {
                    Point3F po1 = bottom[i];
                    // Row depth lies depth/Accuracy of the way from bottom[i] to top[i]; with
                    // Accuracy 2 the rows sit at 0, 0.5 and 1. The top outline must have at least
                    // as many points as the bottom, since it is read by the bottom's index.
                    Vector3F vc = (top[i] - po1) * ((float)depth / Accuracy);
                    lists.Add(po1 + vc);
                }
            }
            // The grid is one outline wide and Accuracy + 1 rows high. A bottom with no points
            // gives an empty grid.
            MatrixManage(lists, bottom.Count(), bottom.Count() == 0 ? 0 : lists.Count() / bottom.Count());
            IvUpdated();
        }
    }
}
