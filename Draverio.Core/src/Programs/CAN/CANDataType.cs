/*
 * Wraps one CAN data-type enum value, builds it from configuration text and reports how many bytes
 * a value of that type occupies. Parse turns text into the enum and the constructor stores it
 * unchanged.
 */
using System;

using Draverio.Common.Collection;
using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    public struct CANDataType : ICANDataType
    {
        private Enum_CANDataType e;
        /// <summary>
        /// Accepts three spellings: "0x"-prefixed hex (the prefix is case-insensitive, so "0X07"
        /// works), plain decimal, or a member name matched after upper-casing. Numeric text is cast
        /// straight to the enum without checking that the number names a defined member. Null or
        /// empty text, or a "0x" prefix followed by invalid hex, keeps the UNSIGNED32 default; any
        /// other text that is not a uint goes through Enum.TryParse.
        /// </summary>
        public static CANDataType Parse(string text)
        {
            Enum_CANDataType v = Enum_CANDataType.UNSIGNED32;
            if (!string.IsNullOrEmpty(text))
            {
                if (text.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                {
                    uint u;
                    if (uint.TryParse(text.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out u))
                    {
                        v = (Enum_CANDataType)u;
                    }
                }
                else
                {
                    uint u;
                    if (uint.TryParse(text, out u))
                    {
                        v = (Enum_CANDataType)u;
                    }
                    else
                    {
                        // Reached only when the text is neither hex nor a plain uint, e.g.
                        // "unsigned16" becomes UNSIGNED16.
                        Enum.TryParse(text.ToUpper(), out v);
                    }
                }
            }
            return new CANDataType(v);
        }
        public CANDataType(Enum_CANDataType _e)
        {
            e = _e;
        }
        public override string ToString()
        {
            return e.ToString();
        }
        public Enum_CANDataType E { get { return e; } }
        /// <summary>
        /// Byte size of one value: 1 for boolean and 8-bit types, 2 for 16-bit types, 8 for
        /// TIME_OF_DAY, VISIBLE_STRING and DOMAIN, and 4 for every other member.
        /// </summary>
        public uint SizeOf
        {
            get
            {
                switch (e)
                {
                    case Enum_CANDataType.BOOLEAN:
                    case Enum_CANDataType.INTEGER8:
                    case Enum_CANDataType.UNSIGNED8:
                        return 1;
                    case Enum_CANDataType.INTEGER16:
                    case Enum_CANDataType.UNSIGNED16:
                        return 2;
                    case Enum_CANDataType.TIME_OF_DAY:
                    case Enum_CANDataType.VISIBLE_STRING:
                    case Enum_CANDataType.DOMAIN:
                        return 8;
                    default:
                        return 4;
                }
            }
        }
    }
}
