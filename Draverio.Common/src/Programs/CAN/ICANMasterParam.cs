/*
 * Holds the CAN master settings: an enable flag, a node id and bit rate, and nineteen further
 * settings. Like the node id and bit rate, each of these is a byte, so each holds a value from 0
 * to 255.
 */
namespace Draverio.Common.Programs.CAN
{
    public interface ICANMasterParam
    {
        bool IsEnabled { get; set; }

        byte NodeId { get; set; }
        byte BitRate { get; set; }

        byte NMT { get; set; }
        byte EM { get; set; }
        byte SYNC { get; set; }
        byte SYNC_PROD { get; set; }
        byte STORAGE { get; set; }
        byte TIME { get; set; }
        byte EM_PROD { get; set; }
        byte HB_CONS { get; set; }
        byte HB_PROD { get; set; }
        byte SDO_SRV { get; set; }
        byte SDO_CLI { get; set; }

        byte RPDO { get; set; }
        byte TPDO { get; set; }

        byte ARR_1003 { get; set; }
        byte ARR_1010 { get; set; }
        byte ARR_1011 { get; set; }
        byte ARR_1016 { get; set; }

        byte LSS_SLV { get; set; }
        byte LSS_MST { get; set; }

        /// <summary>
        /// Load takes another ICANMasterParam as its source and returns nothing, so it changes this
        /// instance's settings.
        /// </summary>
        void Load(ICANMasterParam that);
    }
}
