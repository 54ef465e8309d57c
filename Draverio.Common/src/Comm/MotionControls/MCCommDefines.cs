/*
 * Builds each command header once, when the type is first used, as the ASCII bytes of its name
 * with no terminator or padding, so a header is exactly as long as its name. A header goes after
 * the frame marker and length, and a received header is compared with these arrays. Several names
 * begin with another whole name, so that comparison must cover the full length, not just a prefix.
 */
using System.Text;

namespace Draverio.Common.Comm.MotionControls
{
    /// <summary>
    /// USB frame and command headers of the motion controller. A frame is USB_FRAME_HEADER, a
    /// 4-byte little-endian length, a command header and its body, then a 2-byte check; the
    /// controller answers a command with the same header, or with the header named _OK.
    /// The controller's own table is not in this code: these values are this program's table
    /// (a fixed marker, and each command header its name in ASCII), and a controller must use
    /// the same one.
    /// </summary>
    public static class MCCommDefines
    {
        /// <summary>
        /// Four bytes: the length field is read at offset 4 of a frame.
        /// </summary>
        public static readonly byte[] USB_FRAME_HEADER = new byte[] { 0xA5, 0x5A, 0xA5, 0x5A };

        /// <summary>
        /// handle_reg is 10 bytes and has no _OK partner in this table.
        /// </summary>
        public static readonly byte[] USB_CMD_HANDLE_REG = Cmd("handle_reg");

        /// <summary>
        /// The query and its answer share their first nine bytes: "get_model" is 9 bytes and
        /// "get_model_ok" is 12, so only a full-length match tells them apart. The same holds for
        /// each _OK pair below.
        /// </summary>
        public static readonly byte[] USB_CMD_GET_MODEL = Cmd("get_model");
        public static readonly byte[] USB_CMD_GET_MODEL_OK = Cmd("get_model_ok");
        public static readonly byte[] USB_CMD_SET_SN = Cmd("set_sn");
        public static readonly byte[] USB_CMD_SET_SN_OK = Cmd("set_sn_ok");
        public static readonly byte[] USB_CMD_SET_RTC = Cmd("set_rtc");
        public static readonly byte[] USB_CMD_SET_RTC_OK = Cmd("set_rtc_ok");

        public static readonly byte[] CMD_DOWN_OK = Cmd("down_ok");
        public static readonly byte[] CMD_UP_OK = Cmd("up_ok");
        public static readonly byte[] CMD_DOWN_REBOOT = Cmd("down_reboot");
        public static readonly byte[] CMD_DOWN_REBOOT_OK = Cmd("down_reboot_ok");
        /// <summary>
        /// "down_gcode_update" (17 bytes), like "down_gcode_delete" two lines down, begins with
        /// "down_gcode", the 10-byte header of USB_CMD_DOWN_GCODE below.
        /// </summary>
        public static readonly byte[] CMD_DOWN_GCODE_UPDATE = Cmd("down_gcode_update");
        public static readonly byte[] CMD_DOWN_GCODE_UPDATE_OK = Cmd("down_gcode_update_ok");
        public static readonly byte[] CMD_DOWN_GCODE_DELETE = Cmd("down_gcode_delete");
        public static readonly byte[] CMD_DOWN_GCODE_DELETE_OK = Cmd("down_gcode_delete_ok");

        public static readonly byte[] USB_CMD_DOWN_GCODE = Cmd("down_gcode");
        /// <summary>
        /// Despite the similar name, this is "down_gcode_del", 14 bytes, a different header from
        /// CMD_DOWN_GCODE_DELETE's "down_gcode_delete", 17 bytes; the shorter one is a prefix of
        /// the longer.
        /// </summary>
        public static readonly byte[] USB_CMD_DOWN_GCODE_DELETE = Cmd("down_gcode_del");
        public static readonly byte[] USB_CMD_DOWN_FILENEW = Cmd("down_filenew");
        public static readonly byte[] USB_CMD_DOWN_FIRMWARE = Cmd("down_firmware");
        public static readonly byte[] USB_CMD_DOWN_PLC_PROJ = Cmd("down_plc_proj");
        public static readonly byte[] USB_CMD_DOWN_PLC_NOTE = Cmd("down_plc_note");
        public static readonly byte[] USB_CMD_DOWN_PLC_CFG = Cmd("down_plc_cfg");
        public static readonly byte[] USB_CMD_DOWN_HARDCFG = Cmd("down_hardcfg");
        public static readonly byte[] USB_CMD_DOWN_NETCFG = Cmd("down_netcfg");
        public static readonly byte[] USB_CMD_DOWN_ECATCFG = Cmd("down_ecatcfg");
        public static readonly byte[] USB_CMD_DOWN_MOTIONCFG = Cmd("down_motioncfg");
        /// <summary>
        /// The nine joint headers, 0 to 8, differ only in their digit; each down header is 16 bytes
        /// and each matching up header below is 14.
        /// </summary>
        public static readonly byte[] USB_CMD_DOWN_JOINT0_COMP = Cmd("down_joint0_comp");
        public static readonly byte[] USB_CMD_DOWN_JOINT1_COMP = Cmd("down_joint1_comp");
        public static readonly byte[] USB_CMD_DOWN_JOINT2_COMP = Cmd("down_joint2_comp");
        public static readonly byte[] USB_CMD_DOWN_JOINT3_COMP = Cmd("down_joint3_comp");
        public static readonly byte[] USB_CMD_DOWN_JOINT4_COMP = Cmd("down_joint4_comp");
        public static readonly byte[] USB_CMD_DOWN_JOINT5_COMP = Cmd("down_joint5_comp");
        public static readonly byte[] USB_CMD_DOWN_JOINT6_COMP = Cmd("down_joint6_comp");
        public static readonly byte[] USB_CMD_DOWN_JOINT7_COMP = Cmd("down_joint7_comp");
        public static readonly byte[] USB_CMD_DOWN_JOINT8_COMP = Cmd("down_joint8_comp");

        public static readonly byte[] USB_CMD_UP_GCODE = Cmd("up_gcode");
        /// <summary>
        /// "up_gcode" (8 bytes) is a prefix of "up_gcode_fb" (11 bytes), another pair that a prefix
        /// match would confuse.
        /// </summary>
        public static readonly byte[] USB_CMD_UP_GCODE_FB = Cmd("up_gcode_fb");
        public static readonly byte[] USB_CMD_UP_FIRMWARE = Cmd("up_firmware");
        public static readonly byte[] USB_CMD_UP_PLC_PROJ = Cmd("up_plc_proj");
        public static readonly byte[] USB_CMD_UP_PLC_NOTE = Cmd("up_plc_note");
        public static readonly byte[] USB_CMD_UP_PLC_CFG = Cmd("up_plc_cfg");
        public static readonly byte[] USB_CMD_UP_HARDCFG = Cmd("up_hardcfg");
        public static readonly byte[] USB_CMD_UP_NETCFG = Cmd("up_netcfg");
        public static readonly byte[] USB_CMD_UP_ECATCFG = Cmd("up_ecatcfg");
        public static readonly byte[] USB_CMD_UP_MOTIONCFG = Cmd("up_motioncfg");
        public static readonly byte[] USB_CMD_UP_JOINT0_COMP = Cmd("up_joint0_comp");
        public static readonly byte[] USB_CMD_UP_JOINT1_COMP = Cmd("up_joint1_comp");
        public static readonly byte[] USB_CMD_UP_JOINT2_COMP = Cmd("up_joint2_comp");
        public static readonly byte[] USB_CMD_UP_JOINT3_COMP = Cmd("up_joint3_comp");
        public static readonly byte[] USB_CMD_UP_JOINT4_COMP = Cmd("up_joint4_comp");
        public static readonly byte[] USB_CMD_UP_JOINT5_COMP = Cmd("up_joint5_comp");
        public static readonly byte[] USB_CMD_UP_JOINT6_COMP = Cmd("up_joint6_comp");
        public static readonly byte[] USB_CMD_UP_JOINT7_COMP = Cmd("up_joint7_comp");
        public static readonly byte[] USB_CMD_UP_JOINT8_COMP = Cmd("up_joint8_comp");

        private static byte[] Cmd(string name)
        {
            // Encoding.ASCII writes one byte per character and turns any character above 0x7F into
            // '?', so a name must stay within ASCII to keep its bytes distinct.
            return Encoding.ASCII.GetBytes(name);
        }
    }
}
