/*
 * Describes the CANCommParams header from 3.0.10 on: station number, baud rate, a ushort timeout
 * and a retransmit count, exchanged in that order after FileHeaderBase's fields. The 3.0.60 class
 * adds no fields and no Exchange, so its layout is identical, and only Create and
 * MinorSupportedVersion differ.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CANCommParams section header of files from version 3.0.10 on.
    /// </summary>
    public class CANCommParamsHeader_V3_0_10 : FileHeaderBase
    {
        public byte bStationNumber;
        public byte bBaudRate;
        public ushort wTimeout;
        public byte bRetransCount;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CANCommParams;
        public override IFileHeader Create() { return new CANCommParamsHeader_V3_0_10(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 10); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bStationNumber);
            fields.Byte(ref bBaudRate);
            fields.UShort(ref wTimeout);
            fields.Byte(ref bRetransCount);
        }
    }

    /// <summary>
    /// The CANCommParams section header of files from version 3.0.60 on.
    /// </summary>
    public class CANCommParamsHeader_V3_0_60 : CANCommParamsHeader_V3_0_10
    {
        public override IFileHeader Create() { return new CANCommParamsHeader_V3_0_60(); }
        /// <summary>
        /// 3.0.60 is newer than 3.0.10 because main and sub tie and 60 is greater than 10 at the
        /// modify number.
        /// </summary>
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 60); }
    }
}
