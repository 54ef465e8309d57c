using Draverio.Common;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.HitTest
{
    /// <summary>
    /// 检测报告。
    /// </summary>
    public class GLHitTestReport2D
    {
        /// <summary>
        /// 从 画面、方向向量 初始化。
        /// </summary>
        /// <param name="_part">画面。</param>
        /// <param name="_fromfirstpoint">从第一点获得的方向向量。</param>
        public GLHitTestReport2D(GLPart2D _part, VectorF _fromfirstpoint)
        {
            // Both values are stored as given; the vector is neither normalised nor checked for
            // null part.
            part = _part;
            fromfirstpoint = _fromfirstpoint;
        }

        /// <summary>
        /// 画面。
        /// </summary>
        public GLPart2D Part { get { return part; } }
        private GLPart2D part;

        /// <summary>
        /// 从第一点获得的方向向量。
        /// </summary>
        public VectorF FromFirstPoint { get { return fromfirstpoint; } }
        /// <summary>
        /// Direction measured from the part's first point, as the caller supplied it.
        /// </summary>
        private VectorF fromfirstpoint;
    }
}
