using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// Runs the body of a called subroutine; return ends it here.
    /// </summary>
    public class GBlockReturn : GBlockNext
    {
        public GBlockReturn(IGBlock _block, int _index = 1) : base(_block, _index)
        {
        }

        protected override GStackItem Step(int next)
        {
            return new GBlockReturn(this.Block, next);
        }

        public override bool CanBreak()
        {
            return true;
        }
    }
}
