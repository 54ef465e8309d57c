/*
 * Wraps one Enum_ConfigAddressingItem choice as a read-only item object.
 */
namespace Draverio.Common.Configs.Generals
{
    public interface IConfigAddressingItem
    {
        Enum_ConfigAddressingItem E { get; }
    }
}
