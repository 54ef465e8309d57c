/*
 * Create builds an immutable name/address pair, returning null unless the name is an identifier
 * and, when the device isn't flagged IsRT1061, the address is in [0x20000000, 0x30000000).
 */
using static Draverio.Common.App;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Vars
{
    public class DAVarsAddress
    {
        string name = null;
        uint address = 0x00000000;

        public static DAVarsAddress Create(string name, uint address)
        {
            if (!(MC.Pro.Device?.IsRT1061 ?? false))
            {
                if (address < 0x20000000u) return null;
                if (address >= 0x30000000u) return null;
            }
            if (string.IsNullOrEmpty(name)) return null;
            if (!(char.IsLetter(name[0]) || (name[0] == '_'))) return null;
            // FirstOrDefault returns '\0' when every character passes, so any other result marks a
            // disallowed character.
            if (name.FirstOrDefault(c => !(char.IsLetterOrDigit(c) || (c == '_'))) != 0) return null;

            return new DAVarsAddress()
            {
                name = name,
                address     = address,
            };
        }

        public string Name { get { return name; } }
        public uint Address { get { return address; } }
    }
}
