/*
 * Holds the details detected for one expansion module: its slot index, type, version and barcode.
 * ExpansionPair shows these details and uses Index as its position when no configured unit is
 * given.
 */
using Draverio.Common.Params;
using System;

namespace Draverio.Common.Comm
{
    public class ExpansionDetectResult
    {
        private int index;
        private IExModUnitType type;
        private int version;
        private string barcode;
        public int Index { get { return index; } set { index = value; } }
        public IExModUnitType Type { get { return type; } set { type = value; } }
        public int Version { get { return version; } set { version = value; } }
        public string BarCode { get { return barcode; } set { barcode = value; } }
    }
}
