/*
 * One item of an inputor, holding an input index and an output index.
 */
namespace Draverio.Common.Programs.GXWorks3;

public interface IGXW3UnitInputItem
{
    IGXW3UnitInputor Parent { get; }
    int IndexOfInput { get; }
    int IndexOfOutput { get; }
}
