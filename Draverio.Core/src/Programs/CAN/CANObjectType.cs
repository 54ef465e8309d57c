/*
 * Wraps one CAN object-type enum value and parses it from text; "REC" in exact case maps to ARRAY,
 * other text is matched by name after upper-casing, so the text must not be null.
 */
using System;

using Draverio.Common.Collection;
using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    public struct CANObjectType : ICANObjectType
    {
        private Enum_CANObjectType e;
        public static CANObjectType Parse(string text)
        {
            Enum_CANObjectType v = Enum_CANObjectType.NULL;
            if (text == "REC")
            {
                v = Enum_CANObjectType.ARRAY;
            }
            else
                Enum.TryParse(text.ToUpper(), out v);
            return new CANObjectType(v);
        }
        public CANObjectType(Enum_CANObjectType _e)
        {
            e = _e;
        }
        public override string ToString()
        {
            return e.ToString();
        }
        public Enum_CANObjectType E { get { return e; } }
    }
}
