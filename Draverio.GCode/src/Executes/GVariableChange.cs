using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// A variable set to ChangedValue at Time, by Motion when a move set it.
    /// </summary>
    public class GVariableChange : IGVariableChange
    {
        public GVariableChange(double _time, double _changedvalue, IGMotion _motion)
        {
            this.Time = _time;
            this.ChangedValue = _changedvalue;
            this.Motion = _motion;
        }

        public double Time { get; }
        public double ChangedValue { get; }
        public IGMotion Motion { get; }

        /// <summary>
        /// While its motion runs, an axis variable (_x, _y, _z, _a, _b, _c) has the motion's
        /// position at that time; no other value is known.
        /// </summary>
        public bool TryGetValue(string name, double time, out double? result)
        {
            result = null;
            if (this.Motion == null || time < this.Motion.Time0 || time > this.Motion.Time1) return false;
            IGPosition p = this.Motion.GetPoint(time);
            switch (name?.ToLower())
            {
                case GExecutor._SYMBOL_X: result = p.X; return true;
                case GExecutor._SYMBOL_Y: result = p.Y; return true;
                case GExecutor._SYMBOL_Z: result = p.Z; return true;
                case GExecutor._SYMBOL_A: result = p.A; return true;
                case GExecutor._SYMBOL_B: result = p.B; return true;
                case GExecutor._SYMBOL_C: result = p.C; return true;
            }
            return false;
        }
    }
}
