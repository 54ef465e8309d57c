/*
 * Wraps a data-type enum value for display and gives its numeric range as doubles, while the
 * static ConvertIfOperands picks one common type for a pair of operand types.
 */
using Draverio.Common.UDVs.Objects;
using System;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    public class UDVDataType
    {
        private Enum_UDVDataType e;

        /// <summary>
        /// Picks by rank: Double, then Float, then the Int family (Int, UnsignedInt, BcdInt) as
        /// Int, then the Short family as Short, and otherwise Boolean. For example, (Short,
        /// UnsignedInt) gives Int; (Long, Short) gives Short, because Long is in no family; (Byte,
        /// SignedByte) gives Boolean.
        /// </summary>
        public static Enum_UDVDataType ConvertIfOperands(Enum_UDVDataType e0, Enum_UDVDataType e1)
        {
            if (e0 == Enum_UDVDataType.Double || e1 == Enum_UDVDataType.Double) return Enum_UDVDataType.Double;
            if (e0 == Enum_UDVDataType.Float  || e1 == Enum_UDVDataType.Float ) return Enum_UDVDataType.Float;
            switch (e0) { case Enum_UDVDataType.Int: case Enum_UDVDataType.UnsignedInt: case Enum_UDVDataType.BcdInt: 
                return Enum_UDVDataType.Int; }
            switch (e1) { case Enum_UDVDataType.Int: case Enum_UDVDataType.UnsignedInt: case Enum_UDVDataType.BcdInt: 
                return Enum_UDVDataType.Int; }
            switch (e0) { case Enum_UDVDataType.Short: case Enum_UDVDataType.UnsignedShort: case Enum_UDVDataType.BcdShort: 
                return Enum_UDVDataType.Short; }
            switch (e1) { case Enum_UDVDataType.Short: case Enum_UDVDataType.UnsignedShort: case Enum_UDVDataType.BcdShort: 
                return Enum_UDVDataType.Short; }
            return Enum_UDVDataType.Boolean;
        }

        public UDVDataType(Enum_UDVDataType _e)
        { e = _e; }
        /// <summary>
        /// Returns the string form of the App.LS entry keyed "UDV.DataType." plus the enum name,
        /// such as "UDV.DataType.Int", or null when that entry is null.
        /// </summary>
        public override string ToString() => Draverio.Common.App.LS["UDV.DataType." + (e.ToString())]?.ToString();
        public Enum_UDVDataType E
        { get { return e; } }
        public double Mininum
        {
            get
            {
                switch (e)
                {
                    // Values not listed, such as BcdInt and BcdShort, fall through to here and get
                    // 0 as their minimum.
                    default:
                    case Enum_UDVDataType.Boolean:
                    case Enum_UDVDataType.Byte:
                    case Enum_UDVDataType.UnsignedShort:
                    case Enum_UDVDataType.UnsignedInt:
                    case Enum_UDVDataType.UnsignedLong: return 0;
                    case Enum_UDVDataType.SignedByte: return sbyte.MinValue;
                    case Enum_UDVDataType.Short: return short.MinValue;
                    case Enum_UDVDataType.Int: return int.MinValue;
                    case Enum_UDVDataType.Long: return long.MinValue;
                    case Enum_UDVDataType.Float: return float.MinValue;
                    case Enum_UDVDataType.Double: return double.MinValue;
                }
            }
        }
        public double Maxinum
        {
            get
            {
                switch (e)
                {
                    // Unlisted values, such as BcdInt and BcdShort, get 1 here, the same as
                    // Boolean.
                    default:
                    case Enum_UDVDataType.Boolean: return 1;
                    case Enum_UDVDataType.Byte: return byte.MaxValue;
                    case Enum_UDVDataType.UnsignedShort: return ushort.MaxValue;
                    case Enum_UDVDataType.UnsignedInt: return uint.MaxValue;
                    // Limits are returned as double, so the 64-bit ones become the nearest double
                    // value rather than the exact integer.
                    case Enum_UDVDataType.UnsignedLong: return ulong.MaxValue;
                    case Enum_UDVDataType.SignedByte: return sbyte.MaxValue;
                    case Enum_UDVDataType.Short: return short.MaxValue;
                    case Enum_UDVDataType.Int: return int.MaxValue;
                    case Enum_UDVDataType.Long: return long.MaxValue;
                    case Enum_UDVDataType.Float: return float.MaxValue;
                    case Enum_UDVDataType.Double: return double.MaxValue;
                    
                }
            }
        }
    }
}
