/*
 * Spreads a total amount v over a run of ticks: a constant step for lineartime ticks, then
 * stoptime steps that shrink linearly toward zero. LinearAndQuadStop fills this schedule and
 * GetStepValue reads the step for the current Tick. Callers set Tick themselves; nothing here
 * advances it.
 */
using Draverio.GL.Spirits;

using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Canvas
{
    public class GLCanvasTransformAnim
    {
        private Enum_GLCanvasTransformAnim e;

        private int lineartime;

        private float linearvalue;

        private int stoptime;

        private float[] stopvalues;

        private int tick;

        private PointF center;

        public Enum_GLCanvasTransformAnim E { get => e; set => e = value; }

        public int LinearTime { get => lineartime; set => lineartime = value; }

        public float LinearValue { get => linearvalue; set => linearvalue = value; }

        public int StopTime { get => stoptime; set => stoptime = value; }

        public float[] StopValues { get => stopvalues; set => stopvalues = value; }

        public int Tick { get => tick; set => tick = value; }

        public PointF Center { get => center; set => center = value; }

        /// <summary>
        /// Splits v so that all the steps add up to v. There are t0 steps of v·t1/tt, then stop
        /// steps of v·(t1−i)/tt, where tt = t0·t1 + t1(t1+1)/2.
        /// </summary>
        public void LinearAndQuadStop(float v, int t0, int t1)
        {
            int tt = 0;
            tt += t0 * t1;
            tt += t1 * (t1 + 1) / 2;
            // Example with v 10, t0 2, t1 3: tt is 12, the linear step is 2.5 and the stops are
            // 2.5, 1.667 and 0.833, so 2·2.5 + 5 = 10.
            linearvalue = v * t1 / tt;
            lineartime = t0;
            stopvalues = new float[t1];
            stoptime = t1;
            for (int i = 0; i < t1; i++) stopvalues[i] = v * (t1 - i) / tt;
        }

        public float GetStepValue()
        {
            if (tick < lineartime) return linearvalue;
            // Indexes the stop table by the tick count past the linear phase, so the stop steps
            // start where the constant ones end.
            if (tick < lineartime + stoptime) return stopvalues[tick - lineartime];
            // Any tick at or after lineartime + stoptime gives a step of 0.
            return 0;
        }
    }
}
