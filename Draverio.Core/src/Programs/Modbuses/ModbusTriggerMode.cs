/*
 * Wraps one Enum_ModbusTriggerMode value. The wrapper gives a display text from the resource table
 * and the two numeric encodings that saving and the byte stream use. The static List holds one
 * wrapper per enum value, in the order Enum.GetValues returns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Modbuses
{
    public class ModbusTriggerMode : IModbusTriggerMode
    {
        private Enum_ModbusTriggerMode e;

        /// <summary>
        /// Any enum value is accepted, including values outside the declared members. Those map to
        /// 0 in both SavedIndex and Mode.
        /// </summary>
        public ModbusTriggerMode(Enum_ModbusTriggerMode _e)
        {
            e = _e;
        }
        public override string ToString()
        {
            // The resource key is built from the enum name; for Loop the lookup key is
            // "ModbusMode_Loop". A missing key makes ResourceManager.GetString return null.
            return Resources.ResourceManager.GetString(string.Format("ModbusMode_{0}", e));
        }
        /// <summary>
        /// Raw value, which ModbusSystem.IvLang uses to rebuild an equal mode.
        /// </summary>
        public Enum_ModbusTriggerMode E => e;
        /// <summary>
        /// Index used in saved files: Single 0, Loop 1. Any other value also gives 0, the
        /// same as Single.
        /// </summary>
        public int SavedIndex
        {
            get
            {
                switch (e)
                {
                    case Enum_ModbusTriggerMode.Single:
                        return 0;
                    case Enum_ModbusTriggerMode.Loop:
                        return 1;
                    default:
                        return 0;
                }
            }
        }
        /// <summary>
        /// Byte code: Single 1, Loop 2, anything else 0.
        /// </summary>
        public byte Mode
        {
            get
            {
                switch (e)
                {
                    case Enum_ModbusTriggerMode.Single:
                        return 1;
                    case Enum_ModbusTriggerMode.Loop:
                        return 2;
                    default:
                        return 0;
                }
            }
        }

        //--------------------------------------
        public static readonly List<IModbusTriggerMode> List =
            Enum.GetValues(typeof(Enum_ModbusTriggerMode)).Cast<Enum_ModbusTriggerMode>().Select(
                _e => new ModbusTriggerMode(_e)).Cast<IModbusTriggerMode>().ToList();
    }
}
