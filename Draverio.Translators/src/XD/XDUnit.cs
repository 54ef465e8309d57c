using System.Collections.Generic;

namespace Draverio.Translators.XD
{
    /// <summary>
    /// One instruction of a ladder cell: its mnemonic, its operands and its cell.
    /// </summary>
    public class XDUnit
    {
        private List<string> args = new List<string>();

        public XDUnit(string _instname, int _x, int _y)
        {
            InstName = _instname;
            X = _x;
            Y = _y;
        }

        public string InstName { get; private set; }
        public IList<string> Args { get { return args; } }
        public int X { get; private set; }
        public int Y { get; private set; }
    }
}
