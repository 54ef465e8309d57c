/*
 * Addressing choices with the plain values 0, 1 and 2, not flags: LabelAndAddress (2) is not Label
 * | Address, which would be 1.
 */
namespace Draverio.Common.Configs.Generals
{
    public enum Enum_ConfigAddressingItem
    {
        Address = 0,
        Label = 1,
        LabelAndAddress = 2,
    }
}
