/*
 * Holds one CAN slave's PDO and SDO settings plus an optional binding to an expansion module unit,
 * and writes them as a binary record. CANModel binds the module through its PLCModuleParams
 * setter, Load copies the numeric settings, and Save emits a module header, the PDO fields, a
 * 128-byte analog input area and the SDO init fields.
 */
using Draverio.Common.Collection;
using Draverio.Common.Params;
using Draverio.Common.Properties;
using Draverio.Common.Programs.CAN;
using System;
using System.Linq;

namespace Draverio.Core.Programs.CAN
{
    public class CANSlaveParam : ICANSlaveParam
    {
        #region ICANSlaveParam
        public IExModUnit PLCModule { get { return plcmodule; } set { plcmodule = value; } }

        public ushort TPDO_NodeIndex { get { return tpdo_nodeindex; } set { tpdo_nodeindex = value; } }
        public ushort TPDO_ListIndex { get { return tpdo_listindex; } set { tpdo_listindex = value; } }
        public ushort TPDO_Number { get { return tpdo_number; } set { tpdo_number = value; } }
        public ushort TPDO_DIndex { get { return tpdo_dindex; } set { tpdo_dindex = value; } }

        public ushort RPDO_NodeIndex { get { return rpdo_nodeindex; } set { rpdo_nodeindex = value; } }
        public ushort RPDO_Number { get { return rpdo_number; } set { rpdo_number = value; } }
        public ushort RPDO_DIndex { get { return rpdo_dindex; } set { rpdo_dindex = value; } }

        public uint SDO_Init_Address { get { return sdo_init_address; } set { sdo_init_address = value; } }
        public ushort SDO_Init_Number { get { return sdo_init_number; } set { sdo_init_number = value; } }

        #endregion
        /// <summary>
        /// Bytes per analog input record; Save reserves room for eight, 128 bytes in all.
        /// </summary>
        public const int SizeOf_stModuleAIO = 16;
        private Draverio.Common.Params.IExModUnit plcmodule = null;
        private ushort tpdo_nodeindex;
        private ushort tpdo_listindex;
        private ushort tpdo_number;
        private ushort tpdo_dindex;
        private ushort rpdo_nodeindex;
        private ushort rpdo_number;
        private ushort rpdo_dindex;
        private uint sdo_init_address;
        private ushort sdo_init_number;

        /// <summary>
        /// Stream position where the most recent Save wrote SDO_Init_Address.
        /// </summary>
        private int _sdo_init_address_p;
        /// <summary>
        /// Copies only the numeric PDO and SDO fields; PLCModule keeps its current binding, and a
        /// null source changes nothing.
        /// </summary>
        public void Load(ICANSlaveParam that)
        {
            if (that == null) return;
            this.tpdo_nodeindex = that.TPDO_NodeIndex;
            this.tpdo_listindex = that.TPDO_ListIndex;
            this.tpdo_number = that.TPDO_Number;
            this.tpdo_dindex = that.TPDO_DIndex;

            this.rpdo_nodeindex = that.RPDO_NodeIndex;
            this.rpdo_number = that.RPDO_Number;
            this.rpdo_dindex = that.RPDO_DIndex;

            this.sdo_init_address = that.SDO_Init_Address;
            this.sdo_init_number = that.SDO_Init_Number;
        }
        public void Save(System.IO.BinaryWriter bw)
        {
            // With a module, writes its used flag, type config code, node id and baud-rate index;
            // without one, writes a 4-byte zero int instead.
            if (plcmodule != null)
            {
                bw.Write(plcmodule.IsUsed);
                bw.Write(plcmodule.Type.GetConfigCode());
                bw.Write(plcmodule.NodeId);
                bw.Write(plcmodule.Baudrate.ConfigIndex);
            }
            else
            {
                bw.Write(0);
            }
            // Seven ushorts, 14 bytes, in this fixed order.
            bw.Write(TPDO_NodeIndex);
            bw.Write(TPDO_ListIndex);
            bw.Write(TPDO_Number);
            bw.Write(TPDO_DIndex);

            bw.Write(RPDO_NodeIndex);
            bw.Write(RPDO_Number);
            bw.Write(RPDO_DIndex);

            // The 128-byte area is all zeros without a module. A module type with a filter writes
            // only its filter-time index as a ushort and pads the remaining 126 bytes.
            if (plcmodule == null)
            {
                bw.Write(new byte[CANSlaveParam.SizeOf_stModuleAIO * 8]);
            }
            else
            {
                if (plcmodule.Type.HasFilter)
                {
                    bw.Write((ushort)plcmodule.FilterTimeIndex);
                    bw.Write(new byte[CANSlaveParam.SizeOf_stModuleAIO * 8 - 2]);
                }
                else
                {
                    // Otherwise one 16-byte record per input slot: five flag or mode bytes, a
                    // sample byte, then five ushorts ending with a zero; slots beyond the module's
                    // input count are zero-filled.
                    for (int i = 0; i < 8; i++)
                    {
                        if (i >= plcmodule.AIs.Count())
                            bw.Write(new byte[SizeOf_stModuleAIO]);
                        else
                        {
                            IExModAI AI = plcmodule.AIs[i];
                            bw.Write(AI.IsUsed);
                            bw.Write((byte)AI.ModeIndex);
                            bw.Write(AI.IsModeReg);
                            bw.Write(AI.IsFixed);
                            bw.Write(false);
                            // 0xFF marks a selected sample-count entry equal to the NoFilter
                            // resource; an index outside the list, or any other entry, is written
                            // as the index truncated to a byte.
                            if (AI.SampleNumberIndex >= 0 && AI.SampleNumberIndex < AI.SampleNumberList.Count &&
                                AI.SampleNumberList[AI.SampleNumberIndex] == Resources.NoFilter)
                            {
                                bw.Write((byte)0xFF);
                            }
                            else
                                bw.Write((byte)AI.SampleNumberIndex);
                            bw.Write((ushort)AI.DigitMaximum);
                            bw.Write((ushort)AI.DigitMinimum);
                            bw.Write((ushort)AI.SampleValue);
                            bw.Write((ushort)AI.ModeReg);
                            bw.Write((ushort)0);
                        }
                    }
                }
            }
            // Position is taken before the write, so it points at the SDO_Init_Address value.
            _sdo_init_address_p = (int)bw.BaseStream.Position;
            bw.Write(SDO_Init_Address);
            bw.Write(SDO_Init_Number);
        }
    }
}
