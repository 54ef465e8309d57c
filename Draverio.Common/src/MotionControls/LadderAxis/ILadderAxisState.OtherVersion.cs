/*
 * Exposes an axis's ladder state only as a read-only Enum_LadderAxisState value, E.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    /// <summary>
    /// Ladder中的轴的状态，只读的属性
    /// </summary>
    public interface ILadderAxisState
    {
        Enum_LadderAxisState E
        {
            get;
        }
    }
}
