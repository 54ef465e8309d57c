using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.HitTest
{
    /// <summary>
    /// An object a GLTree2D files by its bounding rectangle.
    /// </summary>
    public interface IGLTreeObject2D
    {
        RectF Boundary { get; }
    }
}

namespace Draverio.GL.HitTest._3D
{
    /// <summary>
    /// An object a GLTree3D files by its bounding box.
    /// </summary>
    public interface IGLTreeObject3D
    {
        Rect3F Boundary { get; }
    }
}
