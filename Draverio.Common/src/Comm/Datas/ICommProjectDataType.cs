/*
 * Describes one kind of project data: the enum value it stands for, separate handle bytes for
 * download and upload, and a settable capacity limit.
 */
using System;

namespace Draverio.Common.Comm.Datas
{
    public interface ICommProjectDataType
    {
        Enum_ICommProjectDataType E { get; }
        byte HandleCode { get; }
        byte HandleCodeUpload { get; }
        int MaxinumCapacity { get; set; }
    }

    public enum Enum_ICommProjectDataType
    {
        ExecutedBinary,
        UserExecutedBinary,
        ProjectFile,
        Modbus,
        Table,
        Block,
        SDO_Modbus,
        HashCode,
        Config,
        EDS,
        BarCode,
        FPGA,
        ExpansionUnitBarCode,
        /// <summary>
        /// All is set to 0x0d, one past ExpansionUnitBarCode (12), so the members above keep their
        /// running values 0 to 12.
        /// </summary>
        All = 0x0d,
        /// <summary>
        /// These aliases share values with earlier members, so a switch cannot list both a name and
        /// its alias as cases.
        /// </summary>
        Binary = ExecutedBinary,
        UserBinary = UserExecutedBinary,
        PlsTable = Table,
        PlsBlock = Block,
        SDOModbus = SDO_Modbus,
        BinaryReadFromFlash = All, // the combined image read back
        IAP_BIN_STRM = 0x0e,
        /// <summary>
        /// The run-time variables, the PLC icon library and its extension file.
        /// </summary>
        RT = 0x0f,
        /// <summary>
        /// DLL counts on from RT, which makes it 0x10 and DLLWen 0x11.
        /// </summary>
        DLL,
        DLLWen,
    }
}
