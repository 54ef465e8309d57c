/*
 * Stores one camera animation: its kind, a per-tick delta and a tick budget. The class only holds
 * these values; it does not move the camera.
 */
using DraverioMaths = Draverio.Common.Maths;

namespace Draverio.GL.Canvas._3D
{
    public class GLCameraAnim
    {
        public GLCameraAnim(Enum_GLCameraAnim _e, double _delta, int _tickmax)
        {
            e = _e;
            delta = _delta;
            tickmax = _tickmax;
            // Tick starts at tickmax rather than 0, so a new animation reports its full count.
            // Tick is the only value that can be changed after construction.
            tick = tickmax;
        }

        private Enum_GLCameraAnim e;

        private double delta; 

        private int tickmax;

        private int tick;

        public Enum_GLCameraAnim E { get => e; }

        public double Delta { get => delta; }

        public int TickMax { get => tickmax; }

        public int Tick { get => tick; set => tick = value; }
    }
}
