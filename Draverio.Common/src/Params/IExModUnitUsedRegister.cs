/*
 * Describes a block of registers that a unit type uses, given as an offset, a factor and a count.
 * Each Get method also takes the unit, so its result depends on that unit as well as on this
 * block.
 */
namespace Draverio.Common.Params
{
    public interface IExModUnitUsedRegister
    {
        Draverio.Common.Programs.Values.IValBaseType Bas { get; }
        int Offset { get; }
        int Factor { get; }
        int Count { get; }

        int GetFactorIndex(IExModUnit unit);

        int GetStartIndex(IExModUnit unit);
        int GetEndIndex(IExModUnit unit);
        string GetStartText(IExModUnit unit);
        string GetEndText(IExModUnit unit);
    }
}
