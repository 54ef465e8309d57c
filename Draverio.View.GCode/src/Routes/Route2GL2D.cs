/*
 * Shows a G-code motion list as 2D line geometry, one motion at a time, by keeping motion2gls as
 * the converted prefix of motions. PlayTo grows or shrinks that prefix and keeps PointSources in
 * step with it by appending or removing at its end. Replay and CloseReplay always rewind to zero
 * before swapping the list, so no converted motion outlives the list it came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.Canvas._3D;
using Draverio.GL.Shapes;
using Draverio.GL.Spirits;
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.UI;
using Draverio.Common.MotionControls.GCode;
using Draverio.View.GCode;

namespace Draverio.View.GCode.Routes
{
    /// <summary>
    /// 线条。
    /// </summary>
    public class Route2GL2D : GLVAOVBOSpirit
    {
        /// <summary>
        /// Motions available for playback; PlayTo clamps its target to this count.
        /// </summary>
        protected List<IGMotion> motions;
        /// <summary>
        /// Converted motions for indices 0..Count-1 of motions, in order; Count is the current play
        /// position.
        /// </summary>
        protected List<GMotion2GL2D> motion2gls;

        /// <summary>
        /// 新建实例。
        /// </summary>
        /// <param name="_parent"></param>
        public Route2GL2D(GLCanvas _parent) : base(_parent, false)
        {
            this.motions = new List<IGMotion>();
            this.motion2gls = new List<GMotion2GL2D>();
        }

        // Operations

        /// <summary>
        /// 设置要重播的指令列表。初始为播放到开始位置。
        /// </summary>
        /// <param name="_motions"></param>
        public void Replay(IList<IGMotion> _motions)
        {
            // Rewind first, while motion2gls still matches the old list, so every old converted
            // motion is disposed and its points removed.
            this.PlayTo(0);
            this.motions = _motions.ToList();
            // Shows the first motion only; an empty list clamps this to 0 and nothing is built.
            this.PlayTo(1);
        }

        /// <summary>
        /// 关闭重播。
        /// </summary>
        public void CloseReplay()
        {
            this.PlayTo(0);
            this.motions = new List<IGMotion> { };
        }

        /// <summary>
        /// <para>播放到指定位置。</para>
        /// <para>0 表示未开始播放。</para>
        /// <para>Count 表示全部播放。</para>
        /// </summary>
        /// <param name="id"></param>
        public void PlayTo(int id)
        {
            // The number of motions already converted is the current position, since motion2gls
            // only ever holds a prefix.
            int historycount = motion2gls.Count();
            id = Math.Max(id, 0);
            // Clamps to [0, motions.Count]; with 10 motions, PlayTo(15) becomes 10 and PlayTo(-3)
            // becomes 0.
            id = Math.Min(id, motions.Count());
            if (historycount == id) { return; }
            if (historycount < id)
            {
                List<GLPoints> newpoints = new List<GLPoints>();
                for (int i = historycount; i < id; i++)
                {
                    // Each motion is converted once, on the way forward; the objects stay cached
                    // until playback moves back past them.
                    var newmotion = new GMotion2GL2D(motions[i]);
                    this.motion2gls.Add(newmotion);
                    // Motions without point data, when GLPts0 is null, add nothing to
                    // PointSources, so source counts and motion counts can differ.
                    if (newmotion.GLPts0 != null)
                    {
                        newpoints.Add(newmotion.GLPts0);
                    }
                }
                // Appends at the end so the sources keep the same order as the motions.
                this.PointSources_AddRange(this.PointSources.Count, newpoints);
            }
            else
            {
                // Counts only the trimmed motions that had points, because only those added a
                // source; for example, going from 5 back to 2 where motions 2 and 4 had points
                // gives 2.
                int oldnum = 0;
                for (int i = id; i < historycount; i++)
                {
                    if (this.motion2gls[i].GLPts0 != null)
                    {
                        oldnum++;
                    }
                }
                // Removes from the end, which holds the newest motions' sources, since they were
                // appended in order.
                this.PointSources_RemoveRange(this.PointSources.Count - oldnum, oldnum);
                for (int i = id; i < historycount; i++)
                {
                    // Disposed only after their sources have been taken out of PointSources.
                    this.motion2gls[i].Dispose();
                }
                this.motion2gls.RemoveRange(id, historycount - id);
            }
        }
    }
}
