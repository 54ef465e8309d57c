using System;
using System.Linq;

namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>
    /// A whole special word (MPS, ORB, INV ...). UnityFE stands for any other F word, the F index
    /// prefix.
    /// </summary>
    public class Delta16BitSpecial
    {
        private static readonly int[] Codes = Enum.GetValues(typeof(Enum_Delta16BitSpecial)).Cast<int>().Where(c => c != 0).ToArray();

        public Delta16BitSpecial(Enum_Delta16BitSpecial _e)
        {
            E = _e;
        }

        public Enum_Delta16BitSpecial E { get; private set; }

        public bool Assert(byte b0, byte b1)
        {
            int word = b0 + b1 * 0x100;
            if (E == Enum_Delta16BitSpecial.UnityFE)
                return !Codes.Contains(word);
            return word == (int)E;
        }
    }
}
