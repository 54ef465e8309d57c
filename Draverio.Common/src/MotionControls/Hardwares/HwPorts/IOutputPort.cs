/*
 * A hardware output port that adds nothing to IUniversalPort's members.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IOutputPort : IUniversalPort
    {
    }
}
