/*
 * Universal port used as an input, with a read-only filter.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IInputPort : IUniversalPort
    {
        IInputFilter Filter { get; }
    }
}
