/*
 * A system period: an int ID and its length TimeMs as a double.
 */
namespace Draverio.Common.MotionControls.Performances
{
    public interface ISystemPeriod
    {
        int ID { get; }

        double TimeMs { get; }
    }
}
