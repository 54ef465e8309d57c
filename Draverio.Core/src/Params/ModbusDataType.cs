/*
 * Wraps one Enum_ModbusDataType value as an IModbusDataType, exposing it through E and ToString,
 * and offers a shared static list holding one instance each for XWR and DWR.
 */
using Draverio.Common.Params;
using System.Collections.Generic;

namespace Draverio.Core.Params
{
    public class ModbusDataType : IModbusDataType
    {
        Enum_ModbusDataType e;
        public ModbusDataType(Enum_ModbusDataType _e)
        {
            this.e = _e;
        }

        /// <summary>
        /// Returns the enum member's name, so the XWR instance gives "XWR".
        /// </summary>
        override public string ToString()
        {
            return this.e.ToString();
        }

        public Enum_ModbusDataType E
        {
            get
            {
                return this.e;
            }
        }

        public static List<ModbusDataType> List = new List<ModbusDataType>()
        {
            new ModbusDataType(Enum_ModbusDataType.XWR),
            new ModbusDataType(Enum_ModbusDataType.DWR),
        };
    }
}
