/*
 * Base for 3D spirits that draw only through 2D shaders. It lays 2D coordinates (x, y, 0) into 3D
 * space from Origin after applying Transform2D. Changing either value asks the canvas to render
 * again, and DrawingOverride passes both values to the line and fill 2D shaders.
 */
using Draverio.GL.Canvas._3D;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Spirits._3D
{
    /// <summary>
    /// 2Dマスクのスピリットを規定する。このスピリットは表示に2Dのシェーダーのみを使用する表示機能を持つ。
    /// </summary>
    public abstract class GLSpirit3DMask2D: GLSpirit3D
    {
        public GLSpirit3DMask2D(GLCanvas3D _parent)
            :base(_parent)
        {
            origin = new Point3F(0, 0, 0);
            transform2d = MatrixF.Identity;
        }

        private Point3F origin;
        private MatrixF transform2d;

        /// <summary>
        /// 2Dスペースをマスクする平行投影の始点を設定する。点の計算は (x, y, 0) を(Origin.X, Origin.Y, Origin.Z) を始点として行われる。
        /// </summary>
        public Point3F Origin
        {
            get { return origin; }
            // Setting only asks the parent to render again; nothing is drawn here, and a missing
            // parent is skipped.
            set { origin = value; parent?.RenderAsync(); }
        }
        /// <summary>
        /// 2Dマスクの変形を設定する変換行列を設定する。
        /// </summary>
        public MatrixF Transform2D
        {
            get { return transform2d; }
            set { transform2d = value; parent?.RenderAsync(); }
        }

        /// <summary>
        /// 2Dシェーダーに始点と変換行列を設定する。
        /// </summary>
        protected override void DrawingOverride()
        {
            // Both 2D shaders get the same start point and matrix, so a subclass may draw with
            // either one; parent must be set when this runs.
            var shader = parent.Line2DShader;
            shader.Use();
            shader.SetVec3("startPos", 1, new float[]
            {
                origin.X, origin.Y, origin.Z
            });
            shader.SetMat3("transform2D", new MatrixF[] { transform2d });

            shader = parent.Fill2DShader;
            shader.Use();
            shader.SetVec3("startPos", 1, new float[]
            {
                origin.X, origin.Y, origin.Z
            });
            shader.SetMat3("transform2D", new MatrixF[] { transform2d });
        }
    }
}
