/*
 * Defines the communication-parameter header and a chain of subclasses, one for each file version
 * from which it applies. The base class carries eleven byte settings and seven ushort settings and
 * passes them to fields in a fixed order through Exchange. Each subclass overrides only Create, to
 * return its own type, and MinorSupportedVersion, to report its starting version. Because no
 * subclass overrides Exchange, every class in the chain shares the same field layout.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ComParams section header.
    /// </summary>
    public class CommunicationParamsHeader : FileHeaderBase
    {
        public byte bBaudRate;
        public byte bDataBits;
        public byte bStopBits;
        public byte bCheckCode;
        public byte bBufferBits;
        public byte bComType;
        public byte bComTypeMask;
        public byte bStationNumber;
        public byte bRetransCount;
        public byte bIsEtherNet;
        public byte bModbusDataType;
        public ushort wTimeout;
        public ushort wFrameInterval;
        public ushort wConnectTimeout;
        public ushort wFreeFrameTimeout;
        public ushort wFreeConnectTimeout;
        public ushort wServerPort;
        public ushort wSlaveHandleTime;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ComParams;
        /// <summary>
        /// Create returns a fresh instance of the exact class. A subclass that did not override it
        /// would inherit this method and hand back a CommunicationParamsHeader instead of its own
        /// type.
        /// </summary>
        public override IFileHeader Create() { return new CommunicationParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // All eleven bytes are handed over before any ushort, each group in declaration order.
            // Because no subclass overrides this method, moving a call changes the sequence for
            // every version in the chain.
            base.Exchange(fields);
            fields.Byte(ref bBaudRate);
            fields.Byte(ref bDataBits);
            fields.Byte(ref bStopBits);
            fields.Byte(ref bCheckCode);
            fields.Byte(ref bBufferBits);
            fields.Byte(ref bComType);
            fields.Byte(ref bComTypeMask);
            fields.Byte(ref bStationNumber);
            fields.Byte(ref bRetransCount);
            fields.Byte(ref bIsEtherNet);
            fields.Byte(ref bModbusDataType);
            fields.UShort(ref wTimeout);
            fields.UShort(ref wFrameInterval);
            fields.UShort(ref wConnectTimeout);
            fields.UShort(ref wFreeFrameTimeout);
            fields.UShort(ref wFreeConnectTimeout);
            fields.UShort(ref wServerPort);
            fields.UShort(ref wSlaveHandleTime);
        }
    }

    /// <summary>
    /// The ComParams section header of files from version 2.3.6 on.
    /// </summary>
    public class CommParamsHeader_Version_2_3_6 : CommunicationParamsHeader
    {
        /// <summary>
        /// Has the same fields as the parent; only the instance type and the reported version 2.3.6
        /// differ.
        /// </summary>
        public override IFileHeader Create() { return new CommParamsHeader_Version_2_3_6(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 6); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.0 on.
    /// </summary>
    public class PLCCommParamsHeader_V3 : CommParamsHeader_Version_2_3_6
    {
        /// <summary>
        /// Derives from the 2.3.6 class rather than the base class, so the chain runs 0.0.0, 2.3.6,
        /// 3.0.0, 3.0.12, 3.0.22, 3.0.54, 3.0.60. Each class reports a higher version than its
        /// parent.
        /// </summary>
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.12 on.
    /// </summary>
    public class PLCCommParamsHeader_V3_0_12 : PLCCommParamsHeader_V3
    {
        /// <summary>
        /// Again adds nothing to the layout; it differs from the 3.0.0 class only in the type
        /// Create returns and the reported version.
        /// </summary>
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3_0_12(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 12); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.22 on.
    /// </summary>
    public class PLCCommParamsHeader_V3_0_22 : PLCCommParamsHeader_V3_0_12
    {
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3_0_22(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 22); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.54 on.
    /// </summary>
    public class PLCCommParamsHeader_V3_0_54 : PLCCommParamsHeader_V3_0_22
    {
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3_0_54(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 54); }
    }

    /// <summary>
    /// The ComParams section header of files from version 3.0.60 on.
    /// </summary>
    public class PLCCommParamsHeader_V3_0_60 : PLCCommParamsHeader_V3_0_54
    {
        /// <summary>
        /// Reports 3.0.60, the highest version in this chain, and still uses the unchanged base
        /// Exchange.
        /// </summary>
        public override IFileHeader Create() { return new PLCCommParamsHeader_V3_0_60(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 60); }
    }
}
