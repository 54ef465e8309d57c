/*
 * Draws a G-code route step by step as a GL sprite, keeping one converter for each motion that has
 * been played so far. The count of converters is the playback position. PlayTo moves that position
 * forward or back by appending or removing point sources at the end of the sprite's list. Replay
 * and CloseReplay rewind to zero before swapping the motion list, so no converter from the old
 * list remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.GCode;
using Draverio.GL.Canvas._3D;
using Draverio.GL.Shapes;
using Draverio.GL.Spirits._3D;

namespace Draverio.View.GCode.Routes
{
    public class Route2GL :
        GLVAOVBOSpirit3D
    {
        // motion
        private List<IGMotion> motions;
        // gmotion2gl
        private List<GMotion2GL> motion2gls;

        // Init
        public Route2GL(GLCanvas3D _parent) : base(_parent, false) {
            this.motions = new List<IGMotion>();
            this.motion2gls = new List<GMotion2GL>();
        }

        // replay the run.
        public void Replay(IList<IGMotion> _motions)
        {
            // Rewinding first disposes every converter built from the previous list. The new list
            // is then copied, and playback shows only its first motion.
            this.PlayTo(0);
            this.motions = _motions.ToList();
            this.PlayTo(1);
        }
        public void CloseReplay()
        {
            this.PlayTo(0);
            this.motions = new List<IGMotion>();
        }
        public void PlayTo(int id)
        {
            int preid = motion2gls.Count();
            // The target is clamped to the range 0 through motions.Count, so out-of-range ids stop
            // at either end.
            id = Math.Max(id, 0);
            id = Math.Min(id, motions.Count());
            // start play
            if(preid == id) {
                return;
            } else if (preid < id) {
                List<GLPoints> datas = new List<GLPoints>();
                // Motions from preid up to id are converted in order. Only converters with
                // non-null points add a point source, and all of them are appended in one call at
                // the end of the list.
                for (int i = preid; i < id; i++) {
                    GMotion2GL g = new GMotion2GL(this.motions[i]);
                    this.motion2gls.Add(g);
                    if(g.GLPts0 != null) { datas.Add(g.GLPts0); }
                }
                this.PointSources_AddRange(this.PointSources.Count, datas);
            } else {
                // Converters with null points added no source, so only the non-null ones are
                // counted. For example, going from 5 back to 2 with one null among motions 2 to 4
                // removes 2 sources from the end.
                int removecount = 0;
                for (int i = id; i < preid; i++) {
                    if(this.motion2gls[i].GLPts0 != null) { removecount++; }
                }
                // Removing from the end works because sources were appended in playback order. The
                // converters are disposed only after their sources have left the list.
                this.PointSources_RemoveRange(this.PointSources.Count - removecount, removecount);
                for (int i = id; i < preid; i++) {
                    this.motion2gls[i].Dispose();
                }
                this.motion2gls.RemoveRange(id, preid - id);
            }
        }
    }
}
