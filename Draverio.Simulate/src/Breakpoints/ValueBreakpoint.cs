/*
 * Declares value-check breakpoint and collection types, each with only an empty constructor and no
 * state.
 */
namespace Draverio.Simulate.Breakpoints
{
    /// <summary>
    /// 检查值断点
    /// </summary>
    public class ValueBreakpoint
    {
        public ValueBreakpoint()
        {

        }
    }

    /// <summary>
    /// 检查值断点集合
    /// </summary>
    public class ValueBreakpointCollection
    {
        public ValueBreakpointCollection()
        {

        }
    }
}
