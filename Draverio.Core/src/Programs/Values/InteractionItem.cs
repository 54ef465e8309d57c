/*
 * Bundles a ladder value with an address and a position built from that same value, and describes
 * where the value lives for display. The static checks climb the value's parents (unit, then net,
 * then ladder) and compare the ladder with the virtual ladder of the current project's Modbus or
 * SDO Modbus system. The item lookups then scan that system for the entry whose virtual net
 * matches and index it by the unit's Y. Pou and Context run these checks first and fall back to
 * the ladder's or the unit type's names.
 */
using System;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.Values
{
    public class InteractionItem : IInteractionItem
    {
        private LadVal ladval;
        private InteractionAddress address;
        private InteractionPosition position;

        /// <summary>
        /// 判定一个局部变量是否位于一个modbus设备映射系统中。
        /// </summary>
        public static IModbusSystem GetModbusSystem(ILadVal val)
        {
            // Three Parent steps reach the ladder: value to unit, unit to net, net to ladder; a
            // missing link anywhere gives null.
            ILad lad = val == null ? null : val.Parent?.Parent?.Parent;
            if (lad == null)
            {
                return null;
            }
            // With no project open, or no Modbus system in it, the value cannot sit in one.
            IModbusSystem ms = Common.App.MC.Pro?.Modbus;
            if (ms == null)
            {
                return null;
            }
            // Only the system's own virtual ladder counts, so a value in any other ladder gives
            // null even when a system exists.
            if (ms.Virtual != lad)
            {
                return null;
            }
            return ms;
        }
        public static IModbusItem GetItemInModbusSystem(ILadVal val, IModbusSystem ms)
        {
            // ms is read without a null check, so pass a system obtained from GetModbusSystem.
            ILadUnit unit = val == null ? null : val.Parent;
            if (unit == null)
            {
                return null;
            }
            ILadNet net = unit.Parent;
            if (net == null)
            {
                return null;
            }
            // Linear scan in which the first entry whose virtual net is the value's net wins, and
            // its item is picked by the unit's Y. For example, a unit at Y 3 in that net returns
            // m[3].
            for (int a1 = 0; a1 < ms.Count; ++a1)
            {
                IModbus m = ms[a1];
                if (m.Virtual == net)
                {
                    return m[unit.Y];
                }
            }
            return null;
        }

        /// <summary>
        /// 判定一个局部变量是否位于一个modbus的CAN总线设备映射系统中。
        /// </summary>
        public static ISDOModbusSystem GetSDOModbusSystem(ILadVal val)
        {
            // Same three-step climb as GetModbusSystem, checked against the SDO Modbus system
            // instead.
            ILad lad = val == null ? null : val.Parent?.Parent?.Parent;
            if (lad == null)
            {
                return null;
            }
            ISDOModbusSystem sms = Common.App.MC.Pro?.SDOModbus;
            if (sms == null)
            {
                return null;
            }
            if (sms.Virtual != lad)
            {
                return null;
            }
            return sms;
        }
        public static ISDOModbusItem GetItemInSDOModbusSystem(ILadVal val, ISDOModbusSystem ms)
        {
            ILadUnit unit = val == null ? null : val.Parent;
            if (unit == null)
            {
                return null;
            }
            ILadNet net = unit.Parent;
            if (net == null)
            {
                return null;
            }
            // Mirrors the Modbus lookup: the first entry with the matching virtual net, indexed by
            // the unit's Y, or null when no net matches.
            for (int a1 = 0; a1 < ms.Count; ++a1)
            {
                ISDOModbus m = ms[a1];
                if (m.Virtual == net)
                {
                    return m[unit.Y];
                }
            }
            return null;
        }

        public InteractionItem(LadVal _ladval)
        {
            ladval = _ladval;
            // Address and position are built from the same value, so all three members refer to
            // one ladder value.
            address = new InteractionAddress(ladval);
            position = new InteractionPosition(ladval);
        }

        public void Dispose()
        {
            // The parts are disposed before the references are cleared, and the null-conditional
            // calls let a second Dispose pass without error.
            address?.Dispose();
            position?.Dispose();
            ladval = null;
            address = null;
            position = null;
        }

        public LadVal LadVal
        {
            get
            {
                return ladval;
            }
        }

        ILadVal IInteractionItem.LadVal
        {
            get
            {
                return LadVal;
            }
        }

        public InteractionAddress Address
        {
            get
            {
                return address;
            }
        }

        IInteractionAddress IInteractionItem.Address
        {
            get
            {
                return Address;
            }
        }

        public InteractionPosition Position
        {
            get
            {
                return position;
            }
        }

        IInteractionPosition IInteractionItem.Position
        {
            get
            {
                return Position;
            }
        }

        /// <summary>
        /// 获取所在地POU的名称。
        /// </summary>
        public string Pou
        {
            get
            {
                // The Modbus check runs before the SDO check, so a ladder that matched both would
                // be named Modbus.
                if (GetModbusSystem(ladval) != null)
                {
                    return Common.Properties.Resources.Modbus;
                }
                if (GetSDOModbusSystem(ladval) != null)
                {
                    return Common.Properties.Resources.Modbus_SDO;
                }
                // Otherwise the text is the ladder's own ToString, or null when any parent is
                // missing.
                return ladval?.Parent?.Parent?.Parent?.ToString();
            }
        }

        /// <summary>
        /// 获取变量周围的环境（特殊功能元素名称）。
        /// </summary>
        public string Context
        {
            get
            {
                IModbusSystem ms;
                ISDOModbusSystem sms;
                ISDOModbusItem sitem;
                // A unit type outside the eight Modbus table codes matches no case, and control
                // goes on to the SDO and FbdVal checks.
                if ((ms = GetModbusSystem(ladval)) != null)
                {
                    switch (ladval?.Parent?.Type?.E)
                    {
                        case Enum_ILadUnitType.MODBUSTABLE_READCOIL: return Common.Properties.Resources.ModbusCode_ReadCoil;
                        case Enum_ILadUnitType.MODBUSTABLE_READDISPERSE: return Common.Properties.Resources.ModbusCode_ReadDisperse;
                        case Enum_ILadUnitType.MODBUSTABLE_READHOLDING: return Common.Properties.Resources.ModbusCode_ReadHolding;
                        case Enum_ILadUnitType.MODBUSTABLE_READINPUT: return Common.Properties.Resources.ModbusCode_ReadInput;

                        case Enum_ILadUnitType.MODBUSTABLE_WRITESINGLECOIL: return Common.Properties.Resources.ModbusCode_WriteSingleCoil;
                        case Enum_ILadUnitType.MODBUSTABLE_WRITESINGLEVALUE: return Common.Properties.Resources.ModbusCode_WriteSingleValue;

                        case Enum_ILadUnitType.MODBUSTABLE_WRITEMULTIPLECOIL: return Common.Properties.Resources.ModbusCode_WriteMultipleCoil;
                        case Enum_ILadUnitType.MODBUSTABLE_WRITEMULTIPLEVALUE: return Common.Properties.Resources.ModbusCode_WriteMultipleValue;
                    }
                }
                if ((sms = GetSDOModbusSystem(ladval)) != null)
                {
                    // When no SDO entry matches the value's net, the read/write text is skipped
                    // and the names below are used.
                    if ((sitem = GetItemInSDOModbusSystem(ladval, sms)) != null)
                    {
                        return sitem.RW.ToString();
                    }
                }
                // A value with FbdVal set reports the type name of that FbdVal's parent rather
                // than the type of its ladder unit.
                if (ladval.FbdVal != null)
                {
                    return ladval.FbdVal.Parent?.Type?.Name;
                }
                return ladval?.Parent?.Type?.Name;
            }
        }
    }
}
