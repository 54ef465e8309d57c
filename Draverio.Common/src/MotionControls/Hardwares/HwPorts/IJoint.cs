/*
 * Joint known by an integer ID.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IJoint
    {
        int ID { get; }
    }
}
