/*
 * Enumerates the choices used in searching: format kinds, format-item kinds including Text and
 * Regex, the ranges Current, All and Selection, and four result kinds that add UnitType to the
 * three format kinds.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Mains.Finds
{
    public enum Enum_FindFormat
    {
        Lad,
        Text,
        Modbus,
    }
    public enum Enum_FindFormatItem
    {
        All,
        LadInst,
        LadArgs,
        StlInst,
        FbdInst,
        Text,
        Regex,
    }
    public enum Enum_FindRange
    {
        Current,
        All,
        Selection,
    }
    public enum Enum_FindResult
    {
        Lad,
        Text,
        Modbus,
        UnitType,
    }

}
