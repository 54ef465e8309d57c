/*
 * Kinds of mapped source; Universal is the zero default.
 */
namespace Draverio.Common.MotionControls.Hardwares
{
    public enum MappedSourceType : int
    {
        Universal = 0,
        Analog = 1,
        Pdo_Eq = 2,
    }
}
