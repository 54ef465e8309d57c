/*
 * Describes a kind of FBD unit as a list of IFbdValType entries. It is tied to a ladder unit type
 * and carries a name and a default width and height.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.FBDs;

public interface
    IFbdUnitType
    :
    IQList<IFbdValType>
{
    Enum_IFbdUnitType E { get; }
    Enum_ILadUnitType ELad { get; }
    ILadUnitType LadType { get; }
    string Name { get; }
    bool IsBase { get; }
    bool IsRect { get; }
    bool IsCompareInput { get; }
    bool IsLabelFullName { get; set; }
    int DefaultWidth { get; set; }
    int DefaultHeight { get; set; }
}
