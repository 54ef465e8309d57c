namespace Draverio.Common.DXF
{
    using System.Windows;

    /// <summary> 頂点 </summary>
    public class DXFVertex
    {
        /// <summary> 位置 </summary>
        public Point P;

        public DXFVertex(Point p)
        {
            this.P = p;
        }
    }
}
