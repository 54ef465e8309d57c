/*
 * Module type code that can report its group.
 */
namespace Draverio.Common.MotionControls.Hardwares
{
    public interface IIOModelType
    {
        Enum_IOModelType E { get; }
        IIOModelTypeGroup GetGroup();
    }
}
