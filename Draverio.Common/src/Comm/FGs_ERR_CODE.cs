namespace Draverio.Common.Comm
{
    /// <summary>
    /// Reply codes of the link layer (0x20 to 0x27) and of flashing (0x60 to 0x71); the OK values
    /// are 0x20 and 0x60.
    /// </summary>
    public enum FGs_ERR_CODE : byte
    {
        FGs_CARRY_OK = 0x20,
        FGs_CRC_ERR = 0x21,
        FGs_LENTH_ERR = 0x22,
        FGs_ADDRESS_ERR = 0x23,
        FGs_ADDRESS_TYPE_ERR = 0x24,
        FGs_DES_ERR = 0x25,			/* FGs 连接加密验证出错 */
        FGs_ADDRESS_BEYOND_ERR = 0x26,	/* FGs 写FLASH校验数据写入地址越界出错 */
        /// <summary>
        /// Marks a byte that is not an error code.
        /// </summary>
        FGs_ISNOTANERRCODE = 0x27,	/* FGs 非错误数据 */

        // 烧录过程中的错误码
        COMCODE_CARRY_OK = 0x60,		    /* PLC 响应下载操作数据无误 */
        COMCODE_LENGTH_ERR = 0x61,		    /* PLC 响应下载操作数据长度错误 */
        COMCODE_NODEID_ERR = 0x62,		    /* PLC 响应下载操作数据节点错误 */
        COMCODE_CRC_ERR = 0x63,		        /* PLC 响应下载操作数据校验和出错 */
        COMCODE_INVALID_CMD = 0x64,	        /* PLC 响应下载操作指令无效 */
        COMCODE_DOWNLOAD_BEYOND = 0x65,		/* PLC 响应下载操作数据越界(超过PLC的内存区间) */
        COMCODE_PASSWD_ERR = 0x66,		    /* PLC 响应下载操作密码错误 */
        COMCODE_CANNOT_RUN = 0x67,		    /* PLC 响应帧头中指令状态不为运行状态，不再接受烧写数据 */
        COMCODE_DOWNLOAD_GROUP_BEYOND = 0x68,	/* PLC 响应下载操作数据越界(超过工程下载区间-REG_DOWNLOAD_MASK) */
        COMCODE_ID_MISMATCHING = 0x69,          /* PLC 设备编码验证不通过 */
        COMCODE_PLCMODEL_MISMATCH = 0x6A,       /* PLC 机型不匹配 */
        /// <summary>
        /// The controller is waiting for the FPGA to be erased before it can go on.
        /// </summary>
        COMCODE_WAIT_ERASE_FPGA = 0x6B,         /* PLC 等待FPGA擦除 */
        COMCODE_IAP_VERSION_MISMATCHING = 0x6C, /* PLC IAP版本不匹配 */
        COMCODE_FLASH_EMPTY = 0x6D,             /* PLC/FPGA FLASH为空 */
        COMCODE_FLASH_ERROR = 0x6E,             /* PLC FLASH无法区分工程文件 */
        COMCODE_IAP_PACKAGE_CHECKSUM_ERROR = 0x6F,/* PLC IAP包校验错误 */
        COMCODE_VERSION_OUT_OF_ACCEPTABLE = 0x70,/* COMCODE_VERSION_OUT_OF_ACCEPTABLE */
        /// <summary>
        /// The controller is busy.
        /// </summary>
        COMCODE_BUSY = 0x71,                    /* PLC 设备处于忙状态 */
        FGs_NO_ERR = FGs_CARRY_OK,
        FGs_RFCS_ERR = FGs_CRC_ERR,
        /// <summary>
        /// Result byte of an F0F1F2 reply. The controller's numbers are not in this code: these
        /// are this program's, and a controller must use the same ones.
        /// </summary>
        RC_OK = 0x00,
        RC_ERR_TIMEOUT = 0x01,
        RC_ERR_INVALID_CODE = 0x02,
        RC_ERR_LOST_CODE = 0x03,
        RC_ERR_INVALID_COUNT = 0x04,
        RC_ERR_INVALID_SUM = 0x05,
        RC_ERR_INVALID_ADDR = 0x06,
        RC_ERR_INVALID_CMD = 0x07,
        RC_ERR_WORKING = 0x08,
        RC_ERR_ARGCNT = 0x09,
        RC_ERR_LOST_CNT = 0x0A,
        RC_ERR_INVALID_STRIDE = 0x0B,
        RC_ERR_INVALID_PARA = 0x0C,
        RC_ERR_INVALID_ARRAYSIZE = 0x0D,
        RC_ERR_INVALID_ARRAYDIM = 0x0E,
        RC_ERR_OUT_OF_REMAIN_PROG = 0x0F,
        RC_ERR_OUT_OF_MEM = 0x10,
        RC_ERR_OUT_OF_VAR = 0x11,
        ERR_CODE_CMD = RC_ERR_INVALID_CMD,
    }
}
