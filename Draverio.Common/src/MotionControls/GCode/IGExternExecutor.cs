/*
 * Hook given the executor, a head character and a numeric argument.
 */
namespace Draverio.Common.MotionControls.GCode
{
    public interface IGExternExecutor
    {
        void Execute(IGExecutor exec, char head, double arg0);
    }
}
