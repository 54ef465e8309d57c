/*
 * Declares a class with only an empty constructor and no state or behavior.
 */
namespace Draverio.Core.MotionControls.CNCs.Oscillscopes
{
    public class CNCOscillscope
    {
        public CNCOscillscope()
        {
        }
    }
}
