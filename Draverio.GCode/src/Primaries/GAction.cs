/*
 * Runs one address word against an executor and keeps its value in step with edits. Execute
 * evaluates V through the executor, then either sets a mode, the feed, the spindle speed or a
 * motion parameter, or hands the letter and value to the extern executors. Each position override
 * first passes any pending shift down to V, then looks inside V when the offset or range falls in
 * it.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// One address word: the letter E and its value V.
    /// </summary>
    public class GAction : GObject, IGAction
    {
        public Enum_GAction E { get; set; }
        /// <summary>
        /// The value as parsed, which can be a GSyntaxError; the overrides below also allow it to
        /// be null.
        /// </summary>
        public IGObject V { get; set; }

        public override string ToString()
        {
            return string.Format("{0}{1}", this.E, this.V);
        }

        /// <summary>
        /// G codes set the modes (0 rapid, 1 line, 2 and 3 arcs, 4 dwell, 17 to 19 plane, 20 inch,
        /// 21 mm, 90 and 91 axis words absolute or relative, 90.1 and 91.1 the same for arc
        /// centers), F the feed and S the spindle speed; axis and parameter words fill the motion
        /// parameters. Other G codes, and M, T and the other letters, go to the extern executors.
        /// </summary>
        public void Execute(IGExecutor exe)
        {
            // Evaluated once for every letter, N included, before the letter is looked at.
            double v = exe.GetValue<double>(this.V);
            IGMotionParams mp = exe.MotionParams;
            switch (this.E)
            {
                case Enum_GAction.g:
                    // Multiplying by ten and rounding turns the one-decimal codes into integers:
                    // G2 gives 20, G17 gives 170 and G91.1 gives 911, which keeps G91 and G91.1
                    // apart.
                    switch ((int)Math.Round(v * 10))
                    {
                        case 0: exe.State = Enum_MotionState.RapidMove; return;
                        case 10: exe.State = Enum_MotionState.LinearFeed; return;
                        case 20: exe.State = Enum_MotionState.ArcCW; return;
                        case 30: exe.State = Enum_MotionState.ArcCCW; return;
                        case 40: exe.IsDwell = true; return;
                        case 170: exe.WorkPlane = Enum_WorkPlane.XY; return;
                        case 180: exe.WorkPlane = Enum_WorkPlane.XZ; return;
                        case 190: exe.WorkPlane = Enum_WorkPlane.YZ; return;
                        case 200: exe.CoodiUnit = Enum_CoordinateUnit.Imperial; return;
                        case 210: exe.CoodiUnit = Enum_CoordinateUnit.Metric; return;
                        case 900: exe.LocateMode = Enum_AbsOrRel.Absolute; return;
                        case 910: exe.LocateMode = Enum_AbsOrRel.Relative; return;
                        case 901: exe.CenterLocateMode = Enum_AbsOrRel.Absolute; return;
                        case 911: exe.CenterLocateMode = Enum_AbsOrRel.Relative; return;
                    }
                    // A G code without a case here goes on to the extern executors.
                    break;
                case Enum_GAction.f: exe.FeedRate = v; return;
                case Enum_GAction.s: exe.SpindleSpeed = v; return;
                case Enum_GAction.n: return;
                // Axis, center and parameter words only store their value; no move is made here.
                case Enum_GAction.x: mp.X = v; return;
                case Enum_GAction.y: mp.Y = v; return;
                case Enum_GAction.z: mp.Z = v; return;
                case Enum_GAction.a: mp.A = v; return;
                case Enum_GAction.b: mp.B = v; return;
                case Enum_GAction.c: mp.C = v; return;
                case Enum_GAction.u: mp.U = v; return;
                case Enum_GAction.v: mp.V = v; return;
                case Enum_GAction.w: mp.W = v; return;
                case Enum_GAction.i: mp.I = v; return;
                case Enum_GAction.j: mp.J = v; return;
                case Enum_GAction.k: mp.K = v; return;
                case Enum_GAction.p: mp.P = v; return;
                case Enum_GAction.q: mp.Q = v; return;
                case Enum_GAction.r: mp.R = v; return;
                case Enum_GAction.e: mp.E = v; return;
                case Enum_GAction.polar_len: mp.Len = v; return;
                case Enum_GAction.polar_angle: mp.Angle = v; return;
            }
            // The letter is the enum name's first character in upper case, so an m word reaches
            // each extern executor as 'M' with its evaluated value.
            char head = char.ToUpper(this.E.ToString()[0]);
            foreach (IGExternExecutor ext in exe.Externs) ext.Execute(exe, head, v);
        }

        /// <summary>
        /// The shift recorded on the word is passed to V and then cleared, so it is handed on once.
        /// </summary>
        public override void DownMove()
        {
            base.DownMove();
            if (this.DownMoveLine == 0 && this.DownMoveTextOffset == 0) return;
            if (this.V is GObject) ((GObject)this.V)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
            this.DownMoveLine = 0;
            this.DownMoveTextOffset = 0;
        }
        /// <summary>
        /// The shift is applied before Contains is tested, so V's offsets are current; an offset
        /// inside V goes to V, and any other offset goes to the word.
        /// </summary>
        public override IGObject GetObject(int start)
        {
            this.DownMove();
            if (this.V != null && this.V.Contains(start)) return this.V.GetObject(start);
            return base.GetObject(start);
        }
        public override IGObject GetObject(int start, Type type)
        {
            this.DownMove();
            // When V has nothing of that type at the offset, the word itself is tried.
            if (this.V != null && this.V.Contains(start)) return this.V.GetObject(start, type) ?? base.GetObject(start, type);
            return base.GetObject(start, type);
        }
        /// <summary>
        /// The word's own results come first; V is searched only when it overlaps the range.
        /// </summary>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            this.DownMove();
            base.GetRelateds(list, obj, start, count);
            if (this.V != null && this.V.Intersect(start, count)) this.V.GetRelateds(list, obj, start, count);
        }
        public override void GetErrors(IList<IGObject> list, int start, int count)
        {
            this.DownMove();
            base.GetErrors(list, start, count);
            if (this.V != null && this.V.Intersect(start, count)) this.V.GetErrors(list, start, count);
        }
    }
}
