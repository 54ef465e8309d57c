using Draverio.Common.Programs.STLs;

namespace Draverio.Core.Programs.STLs
{
    /// <summary>
    /// The stack instructions of the statement list, read as op codes: a unit's type is cast to
    /// this enum, so each member has the value of its statement list type. PUSHSTOP pushes the
    /// logic stack and POPNTOP pops it; the others are the block and stack instructions of the
    /// same group.
    /// </summary>
    public enum Enum_StlOpCode
    {
        PUSHSTOP = Enum_IStlUnitType.MPS,
        POPNTOP = Enum_IStlUnitType.MPP,
        POPU = Enum_IStlUnitType.ANDB,
        POPUM = Enum_IStlUnitType.ORB,
        POPUN = Enum_IStlUnitType.MRD,
        POPD = Enum_IStlUnitType.POP,
        POPB = Enum_IStlUnitType.A,
        POPBU = Enum_IStlUnitType.A2,
        POPBD = Enum_IStlUnitType.ANDPB,
        POPBL = Enum_IStlUnitType.ORPB,
        POPBG = Enum_IStlUnitType.ANDFB,
        POPBGE = Enum_IStlUnitType.ORFB,
        POPBE = Enum_IStlUnitType.ANDPI,
        POPBNE = Enum_IStlUnitType.ORPI,
        POPBLE = Enum_IStlUnitType.ANDFI,
        POPF = Enum_IStlUnitType.ORFI,
    }
}
