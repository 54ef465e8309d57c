using Draverio.Common;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// 3D Based 2D Plane Points.
    /// </summary>
    public class GL2D3DPoints : GLDispersePoints
    {
        /// <summary>
        /// 2D Plane shape.
        /// </summary>
        private GLPoints surface;
        /// <summary>
        /// Center point of this surface.
        /// </summary>
        private Point3F surfacecenter;
        /// <summary>
        /// Lawer of x axis of this surface.
        /// </summary>
        private Vector3F surfacelawerx;
        /// <summary>
        /// Lawer of y axis of this surface.
        /// </summary>
        private Vector3F surfacelawery;
        /// <summary>
        /// Create a new instance of <see cref="GL2D3DPoints"/>.
        /// </summary>
        public GL2D3DPoints()
        {
            // Output points are three floats each, x, y and z.
            Dimension = 3;
        }
        /// <summary>
        /// 2D Plane shape.
        /// </summary>
        public GLPoints Surface
        { get { return surface; } set { _SetSurface(value); } }
        public Point3F SurfaceCenter
        { get { return surfacecenter; } set { _SetSurfaceCenter(value); } }
        public Vector3F SurfaceLawerX
        { get { return surfacelawerx; } set { _SetSurfaceLawerX(value); } }
        public Vector3F SurfaceLawerY
        { get { return surfacelawery; } set { _SetSurfaceLawerY(value); } }
        /// <summary>
        /// Specify 2D plane shape.
        /// </summary>
        /// <param name="value"></param>
        protected void _SetSurface(GLPoints value)
        {
            surface = value;
            IvProp("Surface");
            if (surface != null)
            {
                // The surface is frozen while its dimension and draw code change, so those setters
                // do not recompute it mid-change. It is always forced to 2D triangles.
                surface.IsFrozen = true;
                surface.Dimension = 2;
                surface.GL_DrawCode = GLFunc.GL_TRIANGLES;
                surface.IsFrozen = false;
            }
            UpdateData();
        }
        /// <summary>
        /// Specify the center position of this surface.
        /// </summary>
        /// <param name="value"></param>
        protected void _SetSurfaceCenter(Point3F value)
        {
            surfacecenter = value;
            IvProp("SurfaceCenter");
            UpdateData();
        }
        /// <summary>
        /// Specify the lawer of x axis of this surface.
        /// </summary>
        /// <param name="value"></param>
        protected void _SetSurfaceLawerX(Vector3F value)
        {
            surfacelawerx = value;
            IvProp("SurfaceLawerX");
            UpdateData();
        }
        /// <summary>
        /// Specify the lawer of y axis of this surface.
        /// </summary>
        /// <param name="value"></param>
        protected void _SetSurfaceLawerY(Vector3F value)
        {
            surfacelawery = value;
            IvProp("SurfaceLawerY");
            UpdateData();
        }
        public override GLPoints Clone()
        {
            GL2D3DPoints newobj = new GL2D3DPoints();
            newobj.Load(this);
            return newobj;
        }
        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            if (!(_that is GL2D3DPoints))
                return;
            GL2D3DPoints that = (GL2D3DPoints)_that;
            // The surface is cloned so the copy does not share it with the original.
            surface = that.surface?.Clone();
            surfacecenter = that.surfacecenter;
            surfacelawerx = that.surfacelawerx;
            surfacelawery = that.surfacelawery;
        }
        public override void UpdateData()
        {
            // When frozen or without a surface, data keeps its previous contents.
            if (IsFrozen)
                return;
            if (surface == null)
                return;
            int pi = 0;
            // Updating and Updated bracket the rewrite. A spirit listening to Updated re-uploads
            // afterwards.
            IvUpdating();
            surface.UpdateData();
            // Each 2D point is written twice at three floats: n points give 2n floats in and 6n
            // floats out, which is Count * 3. Example: 4 points give 8 floats in and 24 out.
            data.Count = surface.Data.Count * 3;
            for (int i = 0; i < surface.Data.Count; i += 2)
            {
                float s = surface.Data[i];
                float t = surface.Data[i + 1];
                // Point = center + s * X + t * Y. Example: center (1,0,0), X (2,0,0), Y (0,0,3),
                // with (s,t) = (0.5,1), gives (2,0,3).
                float x = surfacecenter.X + surfacelawerx.X * s + surfacelawery.X * t;
                float y = surfacecenter.Y + surfacelawerx.Y * s + surfacelawery.Y * t;
                float z = surfacecenter.Z + surfacelawerx.Z * s + surfacelawery.Z * t;
                data[pi++] = x;
                data[pi++] = y;
                data[pi++] = z;
            }
            // The second pass writes the points in reverse. Triangle a,b,c reappears as c,b,a with
            // the opposite winding, when the count is a multiple of three.
            for (int i = surface.Data.Count - 2; i >= 0; i -= 2)
            {
                float s = surface.Data[i];
                float t = surface.Data[i + 1];
                float x = surfacecenter.X + surfacelawerx.X * s + surfacelawery.X * t;
                float y = surfacecenter.Y + surfacelawerx.Y * s + surfacelawery.Y * t;
                float z = surfacecenter.Z + surfacelawerx.Z * s + surfacelawery.Z * t;
                data[pi++] = x;
                data[pi++] = y;
                data[pi++] = z;
            }
            IvUpdated();
        }
    }
}
