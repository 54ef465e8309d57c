using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// A straight move; IsRapidMove marks a rapid traverse.
    /// </summary>
    public class GLineMotion : GMotion, IGLineMotion
    {
        public GLineMotion(IGObject _gcodeobject, double _time0, double _time1, GPosition _p0, GPosition _p1) : base(_gcodeobject, _time0, _time1, _p0, _p1)
        {
        }

        public bool IsRapidMove { get; set; }
    }
}
