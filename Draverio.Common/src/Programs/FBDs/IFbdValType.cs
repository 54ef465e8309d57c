/*
 * Describes a kind of FBD value: its ladder value and type links, its naming texts, whether it can
 * be read or written, its default placement and data type. Three GetError overloads check a value
 * info, a ladder value or an FBD value.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.FBDs;

public interface
    IFbdValType
{
    Enum_IFbdValType E { get; }
    ILadValType LadValType { get; }
    ILadEAType LadEAType { get; }
    string Name { get; }
    string FullName { get; }
    string Description { get; }
    bool CanRead { get; }
    bool CanWrite { get; }
    int DefaultX { get; }
    int DefaultY { get; }
    bool IsLabelFullName { get; set; }
    IValDataType Dat { get; }
    IValError GetError( IValInfo vi );
    IValError GetError( ILadVal val );
    IValError GetError( IFbdVal val );
}
