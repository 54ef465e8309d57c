/*
 * Axis joint known by an integer ID.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IAxisJoint
    {
        int ID { get; }
    }
}
