/*
 * Finds where the triangles of one mesh cross the triangles of another and chains those crossings
 * into connected paths. Cut numbers the triangles of both meshes and loads the second mesh into a
 * 3D tree. For each triangle of the first mesh, it asks the tree for candidate triangles of the
 * second mesh, and each new crossing seeds a Cave. CreateCave grows that cave by stepping into
 * neighbouring triangles. CreateCross and CreateCave share the coupledones set, so within one Cut
 * a triangle pair's crossing is added to at most one cave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.GL.HitTest._3D;

namespace Draverio.GL.Shapes
{
    public class GL3DModelAlgorithem
    {

        #region 属性
        /// <summary>
        /// 获取模型0。
        /// </summary>
        public GL3DModelPoints Model0 { get { return model0; } }
        /// <summary>
        /// 获取模型1。
        /// </summary>
        public GL3DModelPoints Model1 { get { return model1; } }

        private GL3DModelPoints model0;
        private GL3DModelPoints model1;
        #endregion

        #region 去重
        /// <summary>
        /// Holds keys of triangle pairs that already produced a crossing, packed by CreateCross as
        /// (model0 ID &lt;&lt; 32) | model1 ID. A pair is stored only once a crossing was found, so
        /// pairs that miss are tested again whenever they come up.
        /// </summary>
        private HashSet<ulong> coupledones = new HashSet<ulong>();
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="_model0">模型0。</param>
        public GL3DModelAlgorithem(GL3DModelPoints _model0)
        {
            model0 = _model0;
            // Cut reads model1.Triangles, so it needs the two-model constructor.
            model1 = null;
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="_model0">模型0。</param>
        /// <param name="_model1">模型1。</param>
        public GL3DModelAlgorithem(GL3DModelPoints _model0, GL3DModelPoints _model1)
        {
            model0 = _model0;
            model1 = _model1;
        }
        #endregion

        #region 算法
        #region Cut
        /// <summary>
        /// 实现切分长方体的算法。
        /// </summary>
        public GL3DModelPoints Cut()
        {
            //存储所有的洞穴。
            List<Cave> caves = new List<Cave>();
            //存储所有的模型三角形，以便于3D的树快速检测重叠区域。
            GLTree3D tree0m1 = new GLTree3D();

            // Clearing lets Cut run again on the same instance; keys left from an earlier run
            // would block every pair found then.
            coupledones.Clear();

            #region 初始化id
            // Each ID becomes the triangle's index in its own list, starting at 0 in both meshes.
            // CreateCross builds its pair keys from these IDs, so they must be set before any pair
            // is tested. This overwrites the IDs on the caller's triangles.
            for (int i = 0; i < model0.Triangles.Count(); i++)
            {
                model0.Triangles[i].ID = (uint)i;
            }
            for (int i = 0; i < model1.Triangles.Count(); i++)
            {
                model1.Triangles[i].ID = (uint)i;
            }
            #endregion

            #region 排布
            foreach (var tri1 in model1.Triangles)
            {
                tree0m1 = tree0m1.Add(tri1);
            }
            foreach (var tri0 in model0.Triangles)
            {
                var boundary = tri0.Boundary;
                // The tree search uses tri0's bounding box and only narrows the candidates; the
                // exact test is left to CreateCross. The callback returns false on every path.
                tree0m1.ForEach(
                    boundary,
                    (p) =>
                    {
                        var tri1 = p as GLTriangle3D;
                        if (tri1 == null)
                            return false;

                        // Gives null for a pair already recorded, so a crossing taken by an
                        // earlier cave never seeds a second one.
                        var cc0 = CreateCross(tri0, tri1);
                        if (cc0 == null)
                            return false;

                        var cave = CreateCave(cc0);
                        if (cave == null)
                            return false;

                        caves.Add(cave);

                        return false;
                    });
            }
            #endregion

            return null;
        }
        /// <summary>
        /// Either triangle may be null when CreateCave passes a missing neighbour, and the method
        /// then returns null. Example key: tri0.ID 3 and tri1.ID 5 give 0x0000000300000005, while
        /// the swapped pair (5, 3) gives a different key.
        /// </summary>
        protected GLTriangle3D.CrossCouple CreateCross(GLTriangle3D tri0, GLTriangle3D tri1)
        {
            if (tri0 == null || tri1 == null)
                return null;

            ulong code = tri0.ID;
            code <<= 32;
            code |= tri1.ID;

            if(coupledones.Contains(code))
                return null;

            var cc0 = GLTriangle3D.CrossCouple.TryGetCrossCouple(tri0, tri1);
            if (cc0 == null)
                return null;

            // The key is recorded only after a successful test. It is what stops CreateCave from
            // stepping back into a couple it already holds.
            coupledones.Add(code);
            return cc0;

        }
        /// <summary>
        /// Adds the current couple, then tries each edge named in its Flag in the order T0_E0,
        /// T0_E1, T0_E2, T1_E0, T1_E1, T1_E2. Each try swaps the triangle on that side for its
        /// neighbour across the edge, and the first try that yields a new crossing becomes current.
        /// The walk ends when no flagged edge gives one. Every step records a new pair key, so it
        /// cannot revisit a pair.
        /// </summary>
        protected Cave CreateCave(GLTriangle3D.CrossCouple cc0)
        {
            Cave cave = new Cave();
            GLTriangle3D.CrossCouple cc1 = cc0;
            while (cc1 != null)
            {
                cave.Cuts.Add(cc1);
                GLTriangle3D.CrossCouple tmpcc;

                if ((cc1.Flag & GLTriangle3D.CrossCouple.Flags.T0_E0) != 0)
                {
                    // Pairs T0's neighbour across edge 0 with the same T1. The continue skips the
                    // remaining edges, so the path follows one branch only.
                    if ((tmpcc = CreateCross(cc1.T0.E0, cc1.T1)) != null)
                    {
                        cc1 = tmpcc;
                        continue;
                    }
                }
                if ((cc1.Flag & GLTriangle3D.CrossCouple.Flags.T0_E1) != 0)
                {
                    if ((tmpcc = CreateCross(cc1.T0.E1, cc1.T1)) != null)
                    {
                        cc1 = tmpcc;
                        continue;
                    }
                }
                if ((cc1.Flag & GLTriangle3D.CrossCouple.Flags.T0_E2) != 0)
                {
                    if ((tmpcc = CreateCross(cc1.T0.E2, cc1.T1)) != null)
                    {
                        cc1 = tmpcc;
                        continue;
                    }
                }
                if ((cc1.Flag & GLTriangle3D.CrossCouple.Flags.T1_E0) != 0)
                {
                    if ((tmpcc = CreateCross(cc1.T0, cc1.T1.E0)) != null)
                    {
                        cc1 = tmpcc;
                        continue;
                    }
                }
                if ((cc1.Flag & GLTriangle3D.CrossCouple.Flags.T1_E1) != 0)
                {
                    if ((tmpcc = CreateCross(cc1.T0, cc1.T1.E1)) != null)
                    {
                        cc1 = tmpcc;
                        continue;
                    }
                }
                if ((cc1.Flag & GLTriangle3D.CrossCouple.Flags.T1_E2) != 0)
                {
                    if ((tmpcc = CreateCross(cc1.T0, cc1.T1.E2)) != null)
                    {
                        cc1 = tmpcc;
                        continue;
                    }
                }
                // No flagged side led to a new crossing, which ends this cave.
                cc1 = null;

            }
            return cave;
        }
        #endregion
        #endregion

        #region 内部类
        #region Cave
        /// <summary>
        /// 表示一条洞穴。
        /// </summary>
        public class Cave
        {
            /// <summary>
            /// 获取路线的线段。
            /// </summary>
            public IList<GLTriangle3D.CrossCouple> Cuts
            {
                get
                {
                    return cuts;
                }
            }

            /// <summary>
            /// Cuts returns this list itself, so additions made through the property change the
            /// cave.
            /// </summary>
            private List<GLTriangle3D.CrossCouple> cuts = new List<GLTriangle3D.CrossCouple>();
        }
        #endregion
        #endregion

    }
}
