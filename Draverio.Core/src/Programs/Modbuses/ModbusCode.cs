/*
 * Wraps one Enum_ModbusCode member and maps it to the values other code needs: a localized display
 * name, a stored index, the ladder unit type of its virtual unit, and the Modbus function code
 * byte. Each mapping is a switch over eight listed members with a fallback for any other member. A
 * static List holds one instance for each value returned by Enum.GetValues, in that order, for use
 * as a selection source.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.Modbuses
{
    /// <summary>
    /// 定义MODBUS指令
    /// </summary>
    public class ModbusCode : IModbusCode
    {
        /// <summary>
        /// Set only in the constructor and never changed, so every mapping for an instance stays
        /// fixed.
        /// </summary>
        private Enum_ModbusCode e;

        /// <summary>
        /// <see cref="IModbusCode"/>
        /// </summary>
        /// <param name="_e"></param>
        public ModbusCode( Enum_ModbusCode _e )
        {
            e = _e;
        }

        /// <summary>
        /// <see cref="IModbusCode"/>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The key is "ModbusCode_" plus the enum member name, so ReadCoil gives
            // "ModbusCode_ReadCoil". Renaming a member needs a matching resource
            // entry, and a missing entry yields null.
            return Resources.ResourceManager.GetString(
                string.Format("ModbusCode_{0}", e));
        }

        /// <summary>
        /// <see cref="IModbusCode"/>
        /// </summary>
        public Enum_ModbusCode E
        {
            get { return e; }
        }

        /// <summary>
        /// <see cref="IModbusCode"/>
        /// </summary>
        public int SavedIndex
        {
            get
            {
                // The returned numbers skip 3, 5 and 8, so they are not the member's position in
                // the enum and cannot be derived from it. Any member not listed falls back to 0,
                // the same value as ReadCoil, and cannot be told apart from it once stored.
                switch (e)
                {
                    case Enum_ModbusCode.ReadCoil:
                        return 0;
                    case Enum_ModbusCode.ReadDisperse:
                        return 1;
                    case Enum_ModbusCode.ReadHolding:
                        return 2;
                    case Enum_ModbusCode.ReadInput:
                        return 4;
                    case Enum_ModbusCode.WriteSingleCoil:
                        return 6;
                    case Enum_ModbusCode.WriteSingleValue:
                        return 7;
                    case Enum_ModbusCode.WriteMultipleCoil:
                        return 9;
                    case Enum_ModbusCode.WriteMultipleValue:
                        return 10;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// <see cref="IModbusCode"/>
        /// </summary>
        public Enum_ILadUnitType VirtualUnitType
        {
            get
            {
                // Each member maps to its matching MODBUSTABLE unit type; any member not listed
                // gets READCOIL.
                switch (e)
                {
                    case Enum_ModbusCode.ReadCoil:
                        return Enum_ILadUnitType.MODBUSTABLE_READCOIL;
                    case Enum_ModbusCode.ReadDisperse:
                        return Enum_ILadUnitType.MODBUSTABLE_READDISPERSE;
                    case Enum_ModbusCode.ReadHolding:
                        return Enum_ILadUnitType.MODBUSTABLE_READHOLDING;
                    case Enum_ModbusCode.ReadInput:
                        return Enum_ILadUnitType.MODBUSTABLE_READINPUT;

                    case Enum_ModbusCode.WriteSingleCoil:
                        return Enum_ILadUnitType.MODBUSTABLE_WRITESINGLECOIL;
                    case Enum_ModbusCode.WriteSingleValue:
                        return Enum_ILadUnitType.MODBUSTABLE_WRITESINGLEVALUE;
                    case Enum_ModbusCode.WriteMultipleCoil:
                        return Enum_ILadUnitType.MODBUSTABLE_WRITEMULTIPLECOIL;
                    case Enum_ModbusCode.WriteMultipleValue:
                        return Enum_ILadUnitType.MODBUSTABLE_WRITEMULTIPLEVALUE;
                    default:
                        return Enum_ILadUnitType.MODBUSTABLE_READCOIL;
                }
            }
        }

        /// <summary>
        /// <see cref="IModbusCode"/>
        /// </summary>
        public byte HandleCode
        {
            get
            {
                // These are the standard Modbus function codes: 1 read coils, 2 read discrete
                // inputs, 3 read holding registers, 4 read input registers, 5 write single coil, 6
                // write single register, 15 write multiple coils, 16 write multiple registers. Any
                // member not listed gives 0.
                switch (e)
                {
                    case Enum_ModbusCode.ReadCoil:
                        return 1;
                    case Enum_ModbusCode.ReadDisperse:
                        return 2;
                    case Enum_ModbusCode.ReadHolding:
                        return 3;
                    case Enum_ModbusCode.ReadInput:
                        return 4;
                    case Enum_ModbusCode.WriteSingleCoil:
                        return 5;
                    case Enum_ModbusCode.WriteSingleValue:
                        return 6;
                    case Enum_ModbusCode.WriteMultipleCoil:
                        return 15;
                    case Enum_ModbusCode.WriteMultipleValue:
                        return 16;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// <see cref="IModbusCode"/>
        /// </summary>
        public static readonly List<IModbusCode> List =
            (
                from _e in Enum.GetValues(typeof(Enum_ModbusCode)).Cast<Enum_ModbusCode>()
                select new ModbusCode(_e)).Cast<IModbusCode>()
                .ToList();
    }
}
