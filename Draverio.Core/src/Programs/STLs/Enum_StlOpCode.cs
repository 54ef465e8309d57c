using Draverio.Common.Programs.STLs;

namespace Draverio.Core.Programs.STLs
{
    /// <summary>
    /// The op codes of the stack instructions the compiled statement list looks for: a unit's type
    /// is cast to this enum. PUSHSTOP opens a pushed stack and POPNTOP closes it; the pop codes in
    /// between mark the units that are kept false. Their values follow the statement list types,
    /// so no type of this list takes one of them.
    /// </summary>
    public enum Enum_StlOpCode
    {
        PUSHSTOP = Enum_IStlUnitType.EndOfEnum + 1,
        POPNTOP,
        POP, POPN, POPR,
        POPU, POPUM, POPUN, POPD, POPF,
        POPB, POPBU, POPBD, POPBL, POPBG, POPBGE, POPBE, POPBNE, POPBLE,
    }
}
