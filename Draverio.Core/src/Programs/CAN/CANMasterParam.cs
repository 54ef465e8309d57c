/*
 * Holds the CANopen master settings as a flat set of byte fields plus an enable flag, copies them
 * from another instance and serializes them to a binary stream. The four ARR_ fields are filled by
 * CANModel.Load from object-dictionary entry counts, and the rest come from Load or the property
 * setters. CANModel.Save then calls Save to append this block after the object dictionary data.
 */
using Draverio.Common.Collection;
using Draverio.Common.Params;
using Draverio.Common.Programs.CAN;
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.CAN
{
    /// <summary>
    /// Plain mutable holder: every property maps one-to-one to a private field with no validation,
    /// so any byte value is accepted.
    /// </summary>
    public class CANMasterParam : ICANMasterParam
    {
        #region ICANMasterParam
        private bool isenabled;
        public bool IsEnabled { get { return isenabled; } set { isenabled = value; } }
        private byte nodeid;        //NodeId
        public byte NodeId { get { return nodeid; } set { nodeid = value; } }
        private byte bitrate;       //Bitrate
        public byte BitRate { get { return bitrate; } set { bitrate = value; } }
        private byte nmt;
        public byte NMT { get { return nmt; } set { nmt = value; } }
        private byte em;
        public byte EM { get { return em; } set { em = value; } }
        private byte sync;
        public byte SYNC { get { return sync; } set { sync = value; } }
        private byte sync_prod;
        public byte SYNC_PROD { get { return sync_prod; } set { sync_prod = value; } }
        private byte storage;
        public byte STORAGE { get { return storage; } set { storage = value; } }
        private byte time;
        public byte TIME { get { return time; } set { time = value; } }
        private byte em_prod;
        public byte EM_PROD { get { return em_prod; } set { em_prod = value; } }
        private byte hb_cons;
        public byte HB_CONS { get { return hb_cons; } set { hb_cons = value; } }
        private byte hb_prod;
        public byte HB_PROD { get { return hb_prod; } set { hb_prod = value; } }
        private byte sdo_srv;
        public byte SDO_SRV { get { return sdo_srv; } set { sdo_srv = value; } }
        private byte sdo_cli;
        public byte SDO_CLI { get { return sdo_cli; } set { sdo_cli = value; } }
        private byte rpdo;
        public byte RPDO { get { return rpdo; } set { rpdo = value; } }
        private byte tpdo;
        public byte TPDO { get { return tpdo; } set { tpdo = value; } }
        /// <summary>
        /// Set by CANModel.Load to the sub-entry count of object 0x1003 minus two; the other ARR_
        /// fields follow the same rule for 0x1010, 0x1011 and 0x1016.
        /// </summary>
        private byte arr_1003;
        public byte ARR_1003 { get { return arr_1003; } set { arr_1003 = value; } }
        private byte arr_1010;
        public byte ARR_1010 { get { return arr_1010; } set { arr_1010 = value; } }
        private byte arr_1011;
        public byte ARR_1011 { get { return arr_1011; } set { arr_1011 = value; } }
        private byte arr_1016;
        public byte ARR_1016 { get { return arr_1016; } set { arr_1016 = value; } }
        private byte lss_slv;
        public byte LSS_SLV { get { return lss_slv; } set { lss_slv = value; } }
        private byte lss_mst;
        public byte LSS_MST { get { return lss_mst; } set { lss_mst = value; } }
        #endregion
        /// <summary>
        /// Copies all 22 values from another instance; that must not be null, since every member is
        /// read without a check.
        /// </summary>
        public void Load(ICANMasterParam that)
        {
            isenabled = that.IsEnabled;
            nodeid = that.NodeId;
            bitrate = that.BitRate;
            nmt = that.NMT;
            em = that.EM;
            sync = that.SYNC;
            sync_prod = that.SYNC_PROD;
            storage = that.STORAGE;
            time = that.TIME;
            em_prod = that.EM_PROD;
            hb_cons = that.HB_CONS;
            hb_prod = that.HB_PROD;
            sdo_srv = that.SDO_SRV;
            sdo_cli = that.SDO_CLI;
            rpdo = that.RPDO;
            tpdo = that.TPDO;
            arr_1003 = that.ARR_1003;
            arr_1010 = that.ARR_1010;
            arr_1011 = that.ARR_1011;
            arr_1016 = that.ARR_1016;
            lss_slv = that.LSS_SLV;
            lss_mst = that.LSS_MST;
        }
        /// <summary>
        /// Writes a fixed 22-byte block: IsEnabled as one byte (BinaryWriter stores a bool as 0 or
        /// 1), then the 21 byte fields in declaration order. Whatever reads this block depends on
        /// this exact order and width, so adding, removing or reordering a field shifts everything
        /// written after it, including the slave records CANModel.Save appends next.
        /// </summary>
        public void Save(System.IO.BinaryWriter bw)
        {
            bw.Write(IsEnabled);
            bw.Write(NodeId);//NodeId
            bw.Write(BitRate);//Bitrate
            bw.Write(NMT);//NMT
            bw.Write(EM);
            bw.Write(SYNC);//SYNC
            bw.Write(SYNC_PROD);//SYNC_PROD
            bw.Write(STORAGE);
            bw.Write(TIME);//TIME
            bw.Write(EM_PROD);//EM_PROD
            bw.Write(HB_CONS);//HB_CONS
            bw.Write(HB_PROD);//HB_PROD
            bw.Write(SDO_SRV);//SDO_SRV
            bw.Write(SDO_CLI);//SDO_CLI
            bw.Write(RPDO);//RPDO
            bw.Write(TPDO);//TPDO
            bw.Write(ARR_1003);//0x1003
            bw.Write(ARR_1010);//0x1010
            bw.Write(ARR_1011);//0x1011
            bw.Write(ARR_1016);//0x1016
            bw.Write(LSS_SLV);
            bw.Write(LSS_MST);
        }
    }
}
