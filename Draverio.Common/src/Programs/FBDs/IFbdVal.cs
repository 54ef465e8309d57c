/*
 * Describes one value slot of an FBD unit, linked to its parent unit and to a ladder value, with
 * its grid placement, shown texts and error state. It is disposable and comparable with other
 * values, so a unit's values can be put in order.
 */
using System;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.FBDs;

public interface
    IFbdVal
    :
    IDisposable,
    IComparable<IFbdVal>
{
    IFbdUnit Parent { get; set; }
    ILadVal LadVal { get; set; }
    ILadUnit LadUnit { get; }
    ILadUnit LadInv { get; }
    IFbdValType Type { get; }
    int ID { get; set; }
    int X { get; set; }
    int Y { get; set; }
    string Text { get; set; }
    string ShowName { get; }
    string ShowValue { get; set; }
    string Label { get; }
    IValError Error { get; }
    bool CanRoute { get; }
    bool HasRoute { get; }
    bool HasValue { get; }
    Enum_FbdValConv Conv { get; set; }
    bool IsLeft { get; }
    bool IsRight { get; }
    bool IsInside { get; }
    int LID { get; set; }
    void Load( IFbdVal that );
    void ApplyConversion();
}
