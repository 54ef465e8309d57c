/*
 * Wrapper that carries one module type group value.
 */
namespace Draverio.Common.MotionControls.Hardwares
{
    public interface IIOModelTypeGroup
    {
        Enum_IOModelTypeGroup E { get; }
    }
}
