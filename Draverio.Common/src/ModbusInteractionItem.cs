/*
 * Describes one Modbus request passed between programs: slave ID, handle code, slave address and
 * length, master address and a data block, all fixed at construction. Two static helpers convert
 * between register names and one integer address space in which each prefix owns a fixed range.
 * AppInteractionMessage writes these items under its TYPE_M1ITEM tag.
 */
using System;

namespace Draverio.Common
{
    /// <summary>
    /// 关于程序间交互的modbus消息对象。
    /// </summary>
    public class ModbusInteractionItem
    {
        private Byte slaveid;
        private Byte handlecode;
        private Int32 slaveaddress;
        private Int32 slavelength;
        private Int32 masteraddress;
        private Byte[] datas;

        /// <summary>
        /// Maps the prefix to its base address and adds the number after it. For example, D100
        /// gives 40100, TV5 gives 60261, T5 gives 60773 and AI3 gives 20003. The number is not
        /// checked against its range, so X12000 gives 12000, which ConvertToName reads back as
        /// Y2000.
        /// </summary>
        public static Int32 ConvertToAddress(String name)
        {
            // Every failure lands in the catch and gives 65535: an empty name, a name too short
            // for name[1], or a suffix that is not a number.
            try
            {
                switch (name[0])
                {
                    case 'X':return Int32.Parse(name.Substring(1));
                    case 'Y':return 10000 + Int32.Parse(name.Substring(1));
                    case 'M': return 30000 + Int32.Parse(name.Substring(1));
                    // TV is tested before plain T because both start with T. CV and C on the next
                    // line work the same way.
                    case 'T': if (name[1] == 'V') { return 60256 + Int32.Parse(name.Substring(2)); } else { return 60768 + Int32.Parse(name.Substring(1)); }
                    case 'C': if (name[1] == 'V') { return 60000 + Int32.Parse(name.Substring(2)); } else { return 60512 + Int32.Parse(name.Substring(1)); }
                    case 'D': return 40000 + Int32.Parse(name.Substring(1));
                    case 'A': if (name[1] == 'I') { return 20000 + Int32.Parse(name.Substring(2)); } else if (name[1] == 'O') { return 20512 + Int32.Parse(name.Substring(2)); } else { return 65535; }
                    default: return 65535;
                }
            }
            catch (Exception) { return 65535; }
        }
        /// <summary>
        /// Reverses ConvertToAddress over half-open ranges. Addresses below 0, or from 61024 up,
        /// give UK. Example: 60300 lies in 60256..60511 and becomes TV44.
        /// </summary>
        public static String ConvertToName(Int32 address)
        {
            if (address >= 00000 && address < 10000) { return String.Format("X{0:d}", address - 00000); }//离散量输入
            if (address >= 10000 && address < 20000) { return String.Format("Y{0:d}", address - 10000); }//离散量输出
            if (address >= 20000 && address < 20512) { return String.Format("AI{0:d}", address - 20000); }//模拟量输入
            // The AO range runs from 20512 up to 29999, much wider than the 512 addresses of AI.
            if (address >= 20512 && address < 30000) { return String.Format("AO{0:d}", address - 20512); }//模拟量输出
            if (address >= 30000 && address < 40000) { return String.Format("M{0:d}", address - 30000); }//内部存储位
            if (address >= 40000 && address < 60000) { return String.Format("D{0:d}", address - 40000); }//系统存储器
            if (address >= 60000 && address < 60256) { return String.Format("CV{0:d}", address - 60000); }//计数器当前值
            if (address >= 60256 && address < 60512) { return String.Format("TV{0:d}", address - 60256); }//定时器当前值
            if (address >= 60512 && address < 60768) { return String.Format("C{0:d}", address - 60512); }//计数器状态
            if (address >= 60768 && address < 61024) { return String.Format("T{0:d}", address - 60768); }//定时器状态
            return String.Format("UK");
        }
        /// <summary>
        /// 创建一个新的实例，该实例含有指定的消息对象。
        /// </summary>
        /// <param name="_slaveid">Slave ID。</param>
        /// <param name="_handlecode">处理Code。</param>
        /// <param name="_slaveaddress">Slave地址。</param>
        /// <param name="_slavelength">Slave长度。</param>
        /// <param name="_masteraddress">Master地址。</param>
        /// <param name="_datas">消息对象的消息内容。</param>
        public ModbusInteractionItem(Byte _slaveid, Byte _handlecode, Int32 _slaveaddress, Int32 _slavelength, Int32 _masteraddress, Byte[] _datas)
        {
            // The datas array is stored as the same reference the caller passed, so the item
            // shares it with the caller.
            slaveid = _slaveid; handlecode = _handlecode; slaveaddress = _slaveaddress; slavelength = _slavelength; masteraddress = _masteraddress; datas = _datas;
        }

        /// <summary>
        /// 获取消息对象的Slave ID。
        /// </summary>
        public Byte SlaveID
        {
            get { return slaveid; }
        }

        /// <summary>
        /// 获取消息对象的处理Code。
        /// </summary>
        public Byte HandleCode
        {
            get { return handlecode; }
        }

        /// <summary>
        /// 获取消息对象的Slave地址。
        /// </summary>
        public Int32 SlaveAddress
        {
            get { return slaveaddress; }
        }

        /// <summary>
        /// 获取消息对象的Slave长度。
        /// </summary>
        public Int32 SlaveLength
        {
            get { return slavelength; }
        }

        /// <summary>
        /// 获取消息对象的Master地址。
        /// </summary>
        public Int32 MasterAddress
        {
            get { return masteraddress; }
        }

        /// <summary>
        /// 获取消息对象的datas。
        /// </summary>
        public Byte[] Datas
        {
            get { return datas; }
        }
    }
}
