/*
 * Wraps an Enum_ModbusMode so that it can sit in a list and show as its enum name through
 * ToString.
 */
using System.Collections.Generic;

using Draverio.Common.MotionControls.Bus;

namespace Draverio.Core.MotionControls.Bus
{
    public class ModbusMode : IModbusMode
    {
        private Enum_ModbusMode e;

        public ModbusMode(Enum_ModbusMode _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            return e.ToString();
        }

        public Enum_ModbusMode E { get { return e; } }

        /// <summary>
        /// Shared choices, RTU first and then ASCII.
        /// </summary>
        public static readonly List<ModbusMode> List = new List<ModbusMode>
        {
            new ModbusMode(Enum_ModbusMode.RTU),
            new ModbusMode(Enum_ModbusMode.ASCII),
        };

    }
}
