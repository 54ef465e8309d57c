/*
 * Wraps a drawing entity as a graph edge with start and end vertices, so that outlines can be
 * traced through their endpoints. One constructor takes the vertices from an existing entity's
 * geometry. The other starts from two vertices and builds a line entity between their points. Flip
 * swaps the ends and toggles the entity's reverse flag together, keeping edge and entity direction
 * in step, and IsSreached lets a search mark the edge as visited.
 */
namespace Draverio.Common.DXF
{
    using System;
    using System.Windows;

    /// <summary> 辺 </summary>
    public class DXFEdge
    {
        #region Fields

        /// <summary> エンティティ </summary>
        private DXFEntity entity;

        /// <summary> 探索済みであるか </summary>
        private bool isSreached;

        /// <summary> 終端の頂点 </summary>
        public DXFVertex End;

        /// <summary> 関連する頂点 </summary>
        public DXFVertex Relative;

        /// <summary> 開始頂点 </summary>
        public DXFVertex Start;

        #endregion Fields

        #region Constructors

        /// <summary> デフォルト コンストラクタ </summary> <param name="entity">エンティティ</param>
        public DXFEdge(DXFEntity entity)
        {
            this.entity = entity;
            this.isSreached = false;

            // Start and End are assigned only by ComputeVertex; an entity whose Type matches no
            // case there leaves both null.
            ComputeVertex();
        }

        /// <summary> デフォルト コンストラクタ </summary> <param name="start">開始頂点</param>
        /// <param name="end">終端の頂点</param>
        /// <param name="model">モデル</param>
        public DXFEdge(DXFVertex start, DXFVertex end, DXFModel model)
        {
            this.Start = start;
            this.End = end;

            this.isSreached = false;

            // エンティティを生成する
            this.entity = new DXFLine(model, start.P, end.P);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// エンティティ プロパティ
        /// </summary>
        /// <value> エンティティ </value>
        public DXFEntity Entity
        {
            get
            {
                return this.entity;
            }
        }

        /// <summary>
        /// 探索済みであるか プロパティ
        /// </summary>
        /// <value> 探索済みであるか </value>
        public bool IsSreached
        {
            get
            {
                return this.isSreached;
            }

            set
            {
                this.isSreached = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary> 反転 </summary>
        public void Flip()
        {
            // 開始頂点と終端頂点を交換する
            var tmp = this.Start;
            this.Start = this.End;
            this.End = tmp;

            // Toggling rather than setting IsReverse means two Flip calls restore both the vertex
            // order and the entity flag.
            this.entity.IsReverse = !this.entity.IsReverse;
        }

        /// <summary> 頂点を認識する </summary>
        private void ComputeVertex()
        {
            switch (this.Entity.Type)
            {
                case EntityType.Line:
                    DXFLine l = (DXFLine)entity;
                    this.Start = new DXFVertex(l.StartP);
                    this.End = new DXFVertex(l.EndP);
                    break;

                case EntityType.Arc:
                    DXFArc a = (DXFArc)entity;
                    this.Start = new DXFVertex(a.StartP);
                    this.End = new DXFVertex(a.EndP);
                    break;

                case EntityType.Ellipse:
                    DXFEllipse e = (DXFEllipse)entity;
                    this.Start = new DXFVertex(e.LongP);
                    // An ellipse is treated as closed: End is the very same vertex object as
                    // Start, placed at LongP.
                    this.End = this.Start;
                    break;

                case EntityType.Circle:
                    // 円は交点を算出しないように逃げ道を模索
                    DXFCircle c = (DXFCircle)entity;
                    // The single vertex sits on the circle at angle zero. For example, center (5,
                    // 2) with radius 3 gives (8, 2), and End shares that vertex.
                    var pp = new Point(c.CenterP.X + c.radius, c.CenterP.Y);
                    this.Start = new DXFVertex(pp);
                    this.End = this.Start;
                    break;

                case EntityType.Spline:
                    DXFSpline2 s = (DXFSpline2)entity;
                    this.Start = new DXFVertex(s.P0);
                    // A spline's ends come from P0 and P1, which BuildPoints sets from the first
                    // and last fit or control point.
                    this.End = new DXFVertex(s.P1);
                    break;
            }
        }

        #endregion Methods
    }
}
