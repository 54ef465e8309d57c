/*
 * Wraps one history item data type value, fixed when constructed, and renders it as text by
 * looking up an entry in App.LS whose key is built from the value's name. A static rule,
 * independent of any instance, picks the data type that results from combining two operand types.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Histories;
using System;

namespace Draverio.UDVs.Histories
{
    public class UDVHistoryItemDataType : IUDVHistoryItemDataType
    {
        Enum_UDVHistoryItemDataType e;

        /// <summary>
        /// Checks run in priority order: Unknow wins over CannotConvert, which wins over signed
        /// types, then unsigned; for example Byte with Short gives Int, since the signed check
        /// comes first. Any pair matching none of these, such as two Strings, yields String.
        /// </summary>
        public static Enum_UDVHistoryItemDataType ConvertIfOperands(Enum_UDVHistoryItemDataType e0, Enum_UDVHistoryItemDataType e1)
        {
            if (e0 == Enum_UDVHistoryItemDataType.Unknow || e1 == Enum_UDVHistoryItemDataType.Unknow) { return Enum_UDVHistoryItemDataType.Unknow; }
            if (e0 == Enum_UDVHistoryItemDataType.CannotConvert || e1 == Enum_UDVHistoryItemDataType.CannotConvert) { return Enum_UDVHistoryItemDataType.CannotConvert; }
            if (e0 == Enum_UDVHistoryItemDataType.SignedByte || e0 == Enum_UDVHistoryItemDataType.Short || e0 == Enum_UDVHistoryItemDataType.Int ||
                e1 == Enum_UDVHistoryItemDataType.SignedByte || e1 == Enum_UDVHistoryItemDataType.Short || e1 == Enum_UDVHistoryItemDataType.Int)
            {
                return Enum_UDVHistoryItemDataType.Int;
            }
            if (e0 == Enum_UDVHistoryItemDataType.Byte || e0 == Enum_UDVHistoryItemDataType.UnsignedShort || e0 == Enum_UDVHistoryItemDataType.UnsignedInt ||
                e1 == Enum_UDVHistoryItemDataType.Byte || e1 == Enum_UDVHistoryItemDataType.UnsignedShort || e1 == Enum_UDVHistoryItemDataType.UnsignedInt)
            {
                return Enum_UDVHistoryItemDataType.UnsignedInt;
            }

            return Enum_UDVHistoryItemDataType.String;
        }

        public UDVHistoryItemDataType(Enum_UDVHistoryItemDataType _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            // For E equal to Int the key is "UDV.DataType.Int"; if the lookup gives null, the
            // result is null.
            return ((object)App.LS["UDV.DataType." + e.ToString()])?.ToString();
        }

        public Enum_UDVHistoryItemDataType E { get { return e; } }
    }
}
