/*
 * Describes a unit type made from a series and a device, with the registers it uses and a set of
 * capability flags. ToPlugin returns another IExModUnitType, and GetConfigCode yields a single
 * byte.
 */
using System.Collections.Generic;

namespace Draverio.Common.Params
{
    public interface IExModUnitType
    {
        IExModUnitTypeSeries Series { get; set; }
        IExModUnitTypeDevice Device { get; set; }
        Enum_IExModUnitType E { get; }
        IList<IExModUnitUsedRegister> UsedRegs { get; }
        bool IsUsed { get; }
        bool HasInput { get; }
        bool HasOutput { get; }
        bool HasFilter { get; }
        string Name { get; }
        bool CanAsPlugin { get; }
        bool IsPlugin { get; }
        IExModUnitType ToPlugin();
        byte GetConfigCode();
    }
}
