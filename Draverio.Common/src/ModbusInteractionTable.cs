namespace Draverio.Common
{
    /// <summary>
    /// 关于程序间交互的modbus消息对象表。
    /// </summary>
    public class ModbusInteractionTable
    {
        private ModbusInteractionItem[] items;

        /// <summary>
        /// 创建一个新的实例，该实例含有指定的消息对象。
        /// </summary>
        /// <param name="_items">消息对象。</param>
        public ModbusInteractionTable(ModbusInteractionItem[] _items)
        {
            // The array is kept by reference. The serializer reads Items.Length, so a null array
            // cannot be written.
            items = _items;
        }

        /// <summary>
        /// 获取消息对象表。
        /// </summary>
        public ModbusInteractionItem[] Items
        {
            get { return items; }
        }
    }
}
