/*
 * Builds a new value object for a chosen alert data type and carries the old value's PLC text into
 * it. The switch makes a plain PLC value, a constant value or a BCD wrapper around a PLC value.
 * The old value is then unwrapped to its PLC part, and that part's PlcValue.Text is copied. When
 * there is nothing to copy, a constant starts at "0". The IUDVAlertDataType overload only forwards
 * its enum.
 */
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;

namespace Draverio.UDVs.Alerts
{
    /// <summary>
    /// UDVアラートのヘルパ
    /// </summary>
    public static class UDVAlertHelper
    {
        /// <summary>
        /// データタイプを変更します。
        /// </summary>
        public static IUDVValue ReplaceNewValue(IUDVAlertDataType datatype, IUDVValue oldvalue , bool isconst = false)
        {
            // A null data type gives null rather than a default value.
            if (datatype == null)
            {
                return null;
            }
            return ReplaceNewValue(datatype.E, oldvalue , isconst);
        }

        /// <summary>
        /// データタイプを変更します。
        /// </summary>
        public static IUDVValue ReplaceNewValue(Enum_UDVAlertDataType edatatype, IUDVValue oldvalue , bool isconst = false)
        {
            // newplc is the part whose PlcValue.Text is filled; newvalue is what gets returned,
            // either newplc itself or a wrapper around it.
            IUDVPlcValue oldplc = null;
            IUDVPlcValue newplc = null;
            IUDVValue newvalue = null;
            // An enum value with no case leaves both null, so the method returns null and copies
            // no text.
            switch (edatatype)
            {
                case Enum_UDVAlertDataType.Boolean:
                    // A constant Boolean is a plain UDVValue<bool> with no PLC part, so newplc
                    // stays null and neither the text copy nor the "0" default applies.
                    if (isconst)
                    {
                        newplc = null;
                        newvalue = new UDVValue<bool>();
                    }
                    else
                    {
                        newplc = new UDVPlcValue<bool>();
                        newvalue = newplc;
                    }
                    break;
                // The integer and Float cases ignore isconst and always return a bare PLC value.
                case Enum_UDVAlertDataType.UnsignedShort:
                    {
                        newplc = new UDVPlcValue<ushort>();
                        newvalue = newplc;
                    }
                    break;
                case Enum_UDVAlertDataType.UnsignedInt:
                    {
                        newplc = new UDVPlcValue<uint>();
                        newvalue = newplc;
                    }
                    break;
                case Enum_UDVAlertDataType.Short:
                    {
                        newplc = new UDVPlcValue<short>();
                        newvalue = newplc;
                    }
                    break;
                case Enum_UDVAlertDataType.Int:
                    {
                        newplc = new UDVPlcValue<int>();
                        newvalue = newplc;
                    }
                    break;
                case Enum_UDVAlertDataType.BcdShort:
                    {
                        // A constant BCD returns the bare ushort PLC value. Otherwise a
                        // UDVBcdValue wraps it as Source, so the text copied below lands inside
                        // the wrapper.
                        if (isconst)
                        {
                            newplc = new UDVPlcValue<ushort>();
                            newvalue = newplc;
                        }
                        else
                        {
                            newplc = new UDVPlcValue<ushort>();
                            newvalue = new UDVBcdValue<ushort>() { Source = (IUDVValue<ushort>)newplc };
                        }
                    }
                    break;
                 // Same split as BcdShort, with uint as the underlying type.
                 case Enum_UDVAlertDataType.BcdInt:
                    {
                        if (isconst)
                        {
                            newplc = new UDVPlcValue<uint>();
                            newvalue = newplc;
                        }
                        else
                        {
                            newplc = new UDVPlcValue<uint>();
                            newvalue = new UDVBcdValue<uint>() { Source = (IUDVValue<uint>)newplc };
                        }
                    }
                    break;
                case Enum_UDVAlertDataType.Float:
                    {
                        newplc = new UDVPlcValue<float>();
                        newvalue = newplc;
                    }
                    break;
            }
            // The old PLC part is either the Source of a BCD wrapper or the old value itself. A
            // BCD whose Source is not a PLC value, a null, or any other kind leaves oldplc null.
            if (oldvalue is IUDVBcdValue) 
            {
                IUDVBcdValue udvbcd = (IUDVBcdValue)oldvalue;
                if(udvbcd.Source is IUDVPlcValue)
                {
                    oldplc = (IUDVPlcValue)udvbcd.Source;
                }
            }
            else if(oldvalue is IUDVPlcValue)
            {
                oldplc = (IUDVPlcValue)oldvalue;
            }
            if(oldplc != null&&newplc != null)
            {
                // Text is copied unchanged across types: switching Int to BcdInt puts the same
                // text into the new uint PLC value under the BCD wrapper.
                newplc.PlcValue.Text = oldplc.PlcValue.Text;
            }
            // This runs only when nothing was copied. For example, turning a constant Boolean into
            // a constant BcdShort finds no old PLC part, so the new ushort starts at "0".
            if (oldplc == null && newplc != null && isconst)
            {
                newplc.PlcValue.Text = "0";
            }
            return newvalue;
        }
    }
}
