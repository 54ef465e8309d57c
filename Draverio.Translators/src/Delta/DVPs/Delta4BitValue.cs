using System;
using System.Linq;

namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>
    /// The device letter named by the low nibble of a byte. A letter owns its code and the codes
    /// up to the next letter's; the distance from its own code is the bank index, 256 numbers a
    /// bank. For example M (8) with nibble 0xA is bank 2, M512 to M767.
    /// </summary>
    public class Delta4BitValue
    {
        private static readonly int[] Codes = Enum.GetValues(typeof(Enum_Delta4BitValue)).Cast<int>().Distinct().OrderBy(c => c).ToArray();

        public Delta4BitValue(Enum_Delta4BitValue _e)
        {
            E = _e;
        }

        public Enum_Delta4BitValue E { get; private set; }

        public bool Assert(byte b)
        {
            int n = b & 0x0f;
            return n >= (int)E && !Codes.Any(c => c > (int)E && c <= n);
        }

        public int GetIndex(byte b)
        {
            return (b & 0x0f) - (int)E;
        }
    }
}
