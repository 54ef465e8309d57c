/*
 * Wraps the bit-set mode enum so it can be shown in a list with a readable label; List holds one
 * instance for Set and one for Reset, for use as a fixed set of choices.
 */
using System.Collections.Generic;

namespace Draverio.Common.UDVs.Objects
{
    public class UDVSelectorBitSetMode
    {
        private Enum_UDVSelectorBitSetMode e;
        public UDVSelectorBitSetMode(Enum_UDVSelectorBitSetMode _e)
        {
            e = _e;
        }
        public Enum_UDVSelectorBitSetMode E => e;
        public override string ToString()
        {
            switch (e)
            {
                case Enum_UDVSelectorBitSetMode.Set: return "置位";
                case Enum_UDVSelectorBitSetMode.Reset: return "复位";
            }
            // Any other enum value falls back to the type name from object.ToString.
            return base.ToString();
        }

        public static readonly List<UDVSelectorBitSetMode> List = new List<UDVSelectorBitSetMode>() {
            new UDVSelectorBitSetMode(Enum_UDVSelectorBitSetMode.Set),
            new UDVSelectorBitSetMode(Enum_UDVSelectorBitSetMode.Reset), };
    }
}
