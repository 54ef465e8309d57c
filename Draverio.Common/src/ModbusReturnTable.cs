using System;

namespace Draverio.Common
{
    /// <summary>
    /// 关于程序间交互的modbus返回对象表。
    /// </summary>
    public class ModbusReturnTable
    {
        /// <summary>
        /// Serialized as one raw byte ahead of the item count.
        /// </summary>
        private Byte slaveid;
        private ModbusReturnItem[] items;

        /// <summary>
        /// 创建一个新的实例，该实例含有指定的返回对象。
        /// </summary>
        /// <param name="_slaveid">Slave ID。</param>
        /// <param name="_items">消息对象。</param>
        public ModbusReturnTable(Byte _slaveid, ModbusReturnItem[] _items)
        {
            // The slave ID belongs to the whole table, so all the return items are written under a
            // single slave byte.
            slaveid = _slaveid; items = _items;
        }

        /// <summary>
        /// 获取消息对象表的Slave ID。
        /// </summary>
        public Byte SlaveID
        {
            get { return slaveid; }
        }

        /// <summary>
        /// 获取消息对象表。
        /// </summary>
        public ModbusReturnItem[] Items
        {
            get { return items; }
        }
    }
}
