/*
 * Carries one Modbus reply between programs: a handle code, a master address and length, and the
 * returned bytes, set once by the constructor and exposed read-only. AppInteractionMessage writes
 * it under TYPE_M2ITEM as an untagged handle-code byte followed by three tagged fields, and reads
 * it back in that order.
 */
using System;

namespace Draverio.Common
{
    /// <summary>
    /// 关于程序间交互的modbus返回对象。
    /// </summary>
    public class ModbusReturnItem
    {
        private Byte handlecode;
        private Int32 masteraddress;
        private Int32 masterlength;
        private Byte[] datas;

        /// <summary>
        /// 创建一个新的实例，该实例含有指定的返回对象。
        /// </summary>
        /// <param name="_handlecode">处理Code。</param>
        /// <param name="_masteraddress">Master地址。</param>
        /// <param name="_masterlength">Master长度。</param>
        /// <param name="_datas">返回对象的返回内容。</param>
        public ModbusReturnItem(Byte _handlecode, Int32 _masteraddress, Int32 _masterlength, Byte[] _datas)
        {
            // datas keeps the caller's array itself, so later changes to that array show through
            // Datas.
            handlecode = _handlecode; masteraddress = _masteraddress; masterlength = _masterlength; datas = _datas;
        }

        /// <summary>
        /// 获取返回对象的处理Code。
        /// </summary>
        public Byte HandleCode
        {
            get { return handlecode; }
        }

        /// <summary>
        /// 获取返回对象的Master地址。
        /// </summary>
        public Int32 MasterAddress
        {
            get { return masteraddress; }
        }

        /// <summary>
        /// 获取返回对象的Master长度。
        /// </summary>
        public Int32 MasterLength
        {
            get { return masterlength; }
        }

        /// <summary>
        /// 获取返回对象的返回内容。
        /// </summary>
        public Byte[] Datas
        {
            get { return datas; }
        }
    }
}
