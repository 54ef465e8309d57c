/*
 * Wraps a PDO access enum value in a struct that converts to and from text. Parse lowercases the
 * input and then matches enum names case-sensitively. ToString returns the enum name.
 */
using Draverio.Common.Programs.CAN;
using System;

namespace Draverio.Core.Programs.CAN
{
    public struct CANAccessPDO : ICANAccessPDO
    {
        public static CANAccessPDO Parse(string text)
        {
            Enum_CANAccessPDO result = Enum_CANAccessPDO.r;
            // Null text throws at ToLower, and the ignored return value means a failed match is
            // not reported.
            Enum.TryParse<Enum_CANAccessPDO>(text.ToLower(), out result);
            return new CANAccessPDO(result);
        }

        public CANAccessPDO(Enum_CANAccessPDO _e)
        {
            this.e = _e;
        }

        private Enum_CANAccessPDO e;

        public override string ToString()
        {
            return this.e.ToString();
        }

        public Enum_CANAccessPDO E { get { return this.e; } }
    }
}
