/*
 * Wraps an SDO access enum value in a struct that converts to and from text. Parse matches enum
 * names ignoring case, so "RW" and "rw" give the same value. A failed match is not reported, and
 * null text throws.
 */
using Draverio.Common.Programs.CAN;
using System;

namespace Draverio.Core.Programs.CAN
{
    public struct CANAccessSDO : ICANAccessSDO
    {
        public static CANAccessSDO Parse(string text)
        {
            Enum_CANAccessSDO result = Enum_CANAccessSDO.ro;
            Enum.TryParse<Enum_CANAccessSDO>(text.ToLowerInvariant(), true, out result);
            return new CANAccessSDO(result);
        }

        public CANAccessSDO(Enum_CANAccessSDO _e)
        {
            this.e = _e;
        }

        private Enum_CANAccessSDO e;

        public override string ToString()
        {
            return this.e.ToString();
        }

        public Enum_CANAccessSDO E { get { return this.e; } }

    }
}
